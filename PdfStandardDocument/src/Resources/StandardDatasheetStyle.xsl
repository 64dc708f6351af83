<?xml version="1.0" encoding="utf-8"?>
<!-- The article data sheet: one page per article of the list, the manufacturer in the footer. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:fo="http://www.w3.org/1999/XSL/Format">
  <xsl:output method="xml" indent="yes" encoding="utf-8"/>
  <xsl:template match="/Datasheet">
    <fo:root font-family="Arial" font-size="9pt">
      <fo:layout-master-set>
        <fo:simple-page-master master-name="Page" page-width="210mm" page-height="297mm" margin="15mm">
          <fo:region-body margin-top="20mm" margin-bottom="20mm"/>
          <fo:region-before extent="18mm"/>
          <fo:region-after extent="18mm"/>
        </fo:simple-page-master>
      </fo:layout-master-set>
      <xsl:for-each select="ArticleList/Article">
        <fo:page-sequence master-reference="Page">
          <fo:static-content flow-name="xsl-region-before">
            <xsl:for-each select="/Datasheet/Picture[@Name='ManufLogo']">
              <fo:block text-align="right"><fo:external-graphic src="url('{.}')" content-height="15mm"/></fo:block>
            </xsl:for-each>
          </fo:static-content>
          <fo:static-content flow-name="xsl-region-after">
            <fo:block font-size="7pt"><xsl:value-of select="/Datasheet/Text[@Name='ManufName']"/></fo:block>
            <fo:block font-size="7pt"><xsl:value-of select="/Datasheet/Text[@Name='ManufAdress']"/></fo:block>
            <fo:block font-size="7pt"><xsl:value-of select="concat(/Datasheet/Text[@Name='ManufMail'], ' ', /Datasheet/Text[@Name='ManufWeb'])"/></fo:block>
            <fo:block font-size="7pt"><xsl:value-of select="concat(/Datasheet/Text[@Name='ManufNoticeLandeno'], ' ', /Datasheet/Text[@Name='Date'])"/></fo:block>
            <fo:block font-size="7pt"><xsl:value-of select="/Datasheet/Text[@Name='NoticeDesign']"/></fo:block>
          </fo:static-content>
          <fo:flow flow-name="xsl-region-body">
            <fo:block font-size="24pt">
              <xsl:choose>
                <xsl:when test="Text[@Name='NoticeArticleName']"><xsl:value-of select="Text[@Name='NoticeArticleName']"/></xsl:when>
                <xsl:otherwise><xsl:value-of select="Name"/></xsl:otherwise>
              </xsl:choose>
            </fo:block>
            <fo:block font-size="12pt"><xsl:value-of select="Number"/></fo:block>
            <xsl:for-each select="Group1 | Group2">
              <fo:block><xsl:value-of select="."/></fo:block>
            </xsl:for-each>
            <fo:block>
              <xsl:for-each select="Picture | PolarLdc">
                <fo:external-graphic src="url('{.}')" content-width="85mm"/>
              </xsl:for-each>
            </fo:block>
            <xsl:for-each select="Dimensions">
              <fo:block><xsl:value-of select="concat(., ' mm')"/></fo:block>
            </xsl:for-each>
            <fo:block space-before="4mm" linefeed-treatment="preserve"><xsl:value-of select="Description"/></fo:block>
            <xsl:for-each select="Text[@Name='NoticeDescription' or @Name='NoticeLdcDescription']">
              <fo:block font-style="italic"><xsl:value-of select="."/></fo:block>
            </xsl:for-each>
            <xsl:if test="Lamp">
              <fo:block space-before="4mm" font-weight="bold">
                <xsl:choose>
                  <xsl:when test="count(Lamp) = 1"><xsl:value-of select="/Datasheet/Text[@Name='EquipmentHeadlineSingle']"/></xsl:when>
                  <xsl:otherwise><xsl:value-of select="/Datasheet/Text[@Name='EquipmentHeadlineMultiple']"/></xsl:otherwise>
                </xsl:choose>
              </fo:block>
              <xsl:for-each select="Lamp">
                <fo:block><xsl:value-of select="concat(Count, 'x ', Name, ' | ', Power, ' W | ', Flux, ' lm ', ColorTemperature)"/></fo:block>
              </xsl:for-each>
              <xsl:for-each select="Text[@Name='NoticeEquipment']">
                <fo:block font-style="italic"><xsl:value-of select="."/></fo:block>
              </xsl:for-each>
            </xsl:if>
          </fo:flow>
        </fo:page-sequence>
      </xsl:for-each>
    </fo:root>
  </xsl:template>
</xsl:stylesheet>
