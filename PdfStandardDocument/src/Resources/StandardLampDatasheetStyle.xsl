<?xml version="1.0" encoding="utf-8"?>
<!-- The lamp data sheet: one page per lamp of the list, the manufacturer in the footer. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:fo="http://www.w3.org/1999/XSL/Format">
  <xsl:output method="xml" indent="yes" encoding="utf-8"/>
  <xsl:template name="Value">
    <xsl:param name="label"/>
    <xsl:param name="value"/>
    <xsl:param name="unit"/>
    <fo:block><xsl:value-of select="concat(/Datasheet/Text[@Name=$label], ': ', $value, $unit)"/></fo:block>
  </xsl:template>
  <xsl:template match="/Datasheet">
    <fo:root font-family="Arial" font-size="9pt">
      <fo:layout-master-set>
        <fo:simple-page-master master-name="Page" page-width="210mm" page-height="297mm" margin="15mm">
          <fo:region-body margin-top="20mm" margin-bottom="20mm"/>
          <fo:region-before extent="18mm"/>
          <fo:region-after extent="18mm"/>
        </fo:simple-page-master>
      </fo:layout-master-set>
      <xsl:for-each select="ArticleList/Lamp">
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
            <fo:block font-size="25pt">
              <xsl:choose>
                <xsl:when test="Text[@Name='NoticeArticleName']"><xsl:value-of select="Text[@Name='NoticeArticleName']"/></xsl:when>
                <xsl:otherwise><xsl:value-of select="Name"/></xsl:otherwise>
              </xsl:choose>
            </fo:block>
            <fo:block font-size="12pt"><xsl:value-of select="Number"/></fo:block>
            <xsl:for-each select="Picture">
              <fo:block><fo:external-graphic src="url('{.}')" content-width="60mm"/></fo:block>
            </xsl:for-each>
            <fo:block space-before="4mm" linefeed-treatment="preserve"><xsl:value-of select="Description"/></fo:block>
            <xsl:for-each select="Text[@Name='NoticeDescription']">
              <fo:block font-style="italic"><xsl:value-of select="."/></fo:block>
            </xsl:for-each>
            <fo:block space-before="4mm"/>
            <xsl:call-template name="Value"><xsl:with-param name="label" select="'PdfTextDimensions'"/><xsl:with-param name="value" select="Dimensions"/><xsl:with-param name="unit" select="' mm'"/></xsl:call-template>
            <xsl:call-template name="Value"><xsl:with-param name="label" select="'PdfTextLampType'"/><xsl:with-param name="value" select="LampType"/></xsl:call-template>
            <xsl:call-template name="Value"><xsl:with-param name="label" select="'PdfTextSocket'"/><xsl:with-param name="value" select="Socket"/></xsl:call-template>
            <xsl:call-template name="Value"><xsl:with-param name="label" select="'PdfTextPower'"/><xsl:with-param name="value" select="Power"/><xsl:with-param name="unit" select="' W'"/></xsl:call-template>
            <xsl:call-template name="Value"><xsl:with-param name="label" select="'PdfTextFlux'"/><xsl:with-param name="value" select="Flux"/><xsl:with-param name="unit" select="' lm'"/></xsl:call-template>
            <xsl:call-template name="Value"><xsl:with-param name="label" select="'PdfTextEfficacy'"/><xsl:with-param name="value" select="Efficacy"/><xsl:with-param name="unit" select="' lm/W'"/></xsl:call-template>
            <xsl:call-template name="Value"><xsl:with-param name="label" select="'PdfTextColorTemperature'"/><xsl:with-param name="value" select="ColorTemperature"/></xsl:call-template>
            <xsl:call-template name="Value"><xsl:with-param name="label" select="'PdfTextColorRenderingIndex'"/><xsl:with-param name="value" select="ColorRenderingIndex"/></xsl:call-template>
            <xsl:call-template name="Value"><xsl:with-param name="label" select="'PdfTextLampColor'"/><xsl:with-param name="value" select="LampColor"/></xsl:call-template>
            <xsl:call-template name="Value"><xsl:with-param name="label" select="'PdfTextVoltage'"/><xsl:with-param name="value" select="Voltage"/><xsl:with-param name="unit" select="' V'"/></xsl:call-template>
            <xsl:call-template name="Value"><xsl:with-param name="label" select="'PdfTextHalfSpreadDivergence'"/><xsl:with-param name="value" select="HalfSpreadDivergence"/><xsl:with-param name="unit" select="'°'"/></xsl:call-template>
            <xsl:call-template name="Value"><xsl:with-param name="label" select="'PdfTextIntegratedBallast'"/><xsl:with-param name="value" select="IntegratedBallast"/></xsl:call-template>
            <xsl:call-template name="Value"><xsl:with-param name="label" select="'PdfTextRequiredBallast'"/><xsl:with-param name="value" select="RequiredBallast"/></xsl:call-template>
          </fo:flow>
        </fo:page-sequence>
      </xsl:for-each>
    </fo:root>
  </xsl:template>
</xsl:stylesheet>
