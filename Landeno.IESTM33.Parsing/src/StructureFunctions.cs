/*
 * Extracts photometry data items, LEOs and lamp data from an article's nested geometries and
 * geometry combinations, matching each node by its node type and subtype codes. GetDataItems scans
 * the article and calls GetDataItem for each combination. GetDataItem collects a LEO from each
 * nested combination through GetLEO, and GetLEO pairs equipment with a lamp or module through
 * GetLampData. Each builder returns null when required parts are missing, or throws when asked to.
 * Callers pass false and catch exceptions, so a malformed combination is skipped rather than
 * ending the scan. Separately, the text lookups return the first readable language-dependent entry
 * of a requested type.
 */
using System;
using System.Collections.Generic;
using Structure;
using StructureEnums;

namespace Landeno.IESTM33.Parsing;

internal class StructureFunctions
{
    /// <summary>
    /// Walks the lamp's entries in order and returns content index 0 of the first entry whose
    /// DialDefined is 1 and whose information type matches. An entry whose GetContent throws is
    /// passed over, and an empty string means no entry succeeded.
    /// </summary>
    internal string GetLanguageDependentInfo(LampData lampData, LanguageDependentInfoTypes languageDependentInfoType)
    {
        foreach (var langDepInfo in lampData.Lamp.LangDepInfos)
        {
            if (langDepInfo.DialDefined == 1 && ((Information)langDepInfo).InformationTypeID == (int)languageDependentInfoType)
            {
                try
                {
                    return langDepInfo.GetContent(0);
                }
                catch (Exception)
                {
                    // catch this one, just continue searching for the correct information
                }
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Runs the same search as the LampData overload, but over the lamp reached through the
    /// channel.
    /// </summary>
    internal string GetLanguageDependentInfo(Channel channel, LanguageDependentInfoTypes languageDependentInfoType)
    {
        foreach (var langDepInfo in channel.Lamp.LangDepInfos)
        {
            if (langDepInfo.DialDefined == 1 && ((Information)langDepInfo).InformationTypeID == (int)languageDependentInfoType)
            {
                try
                {
                    return langDepInfo.GetContent(0);
                }
                catch (Exception)
                {
                    // catch this one, just continue searching for the correct information
                }
            }
        }
        return string.Empty;
    }

    internal List<DataItem> GetDataItems(Article article)
    {
        var output = new List<DataItem>();

        // if there is only one geometry element, by itself (not in a geometry combi), use it for photometryData Data
        foreach (var geo in article.Geometries)
        {
            var photometryData = new DataItem();
            if (geo.NodeSubType == (int)NodeSubTypes.PhotometricGeometry)
            {
                photometryData.Geo = geo;
            }
            if (photometryData.Geo != null)
            {
                output.Add(photometryData);
            }
        }
        // LEOs from every top-level combination are attached here only when exactly one standalone
        // photometric geometry exists. With zero or several, this step is skipped. The same
        // combination can still feed both output[0] and its own item in the loop below.
        if (output.Count == 1)
        {
            // loop through geometry combis to add the LEOs we may have found for the single photometry data
            foreach (var geoCombi in article.GeometryCombis)
            {
                try
                {
                    var leo = GetLEO(geoCombi, false);
                    if (leo != null)
                    {
                        output[0].LEOList.Add(leo);
                    }
                }
                catch
                {
                }
            }
        }

        // loop through geometry combis to add everything we may have found for photometry data and LEOs
        foreach (var geoCombi in article.GeometryCombis)
        {
            try
            {
                // Passing false makes a combination without a photometric geometry return null
                // instead of throwing, so it is simply left out.
                var di = GetDataItem(geoCombi, false);
                if (di != null)
                {
                    output.Add(di);
                }
            }
            catch
            {
                // oh well, lets continue on to the next one
            }
        }
        return output;
    }

    internal DataItem GetDataItem(GeometryCombi geoCombi, bool throwException)
    {
        var pData = new DataItem();
        // Only the first photometric geometry in the combination is kept, and later ones are
        // ignored.
        foreach (var geo in geoCombi.Geometries)
        {
            if (geo.NodeSubType == (int)NodeSubTypes.PhotometricGeometry)
            {
                pData.Geo = geo;
                break;
            }
        }
        // LEOs come only from combinations one level down. They are collected before the geometry
        // check, so they are discarded along with the item if no photometric geometry was found.
        foreach (var subCombi in geoCombi.GeometryCombis)
        {
            try
            {
                var leo = GetLEO(subCombi, false);
                if (leo != null)
                {
                    pData.LEOList.Add(leo);
                }
            }
            catch
            {
                // un-important
            }
        }
        if (pData.Geo != null)
        {
            return pData;
        }
        if (throwException)
        {
            throw new ArgumentException("No DataItem found");
        }
        return null;
    }

    internal LampData GetLampData(GeometryCombi geoCombi, bool throwException)
    {
        var lampData = new LampData();
        // There is no break, so if several geometries match the same kind, the last one wins.
        // LinkOnly is set on a lamp or module as soon as it is found, even when the method then
        // returns null.
        foreach (var geo in geoCombi.Geometries)
        {
            if (geo.NodeSubType == (int)NodeSubTypes.Equipment)
            {
                lampData.Equip = (Equipment)geo;
            }
            if (geo.NodeSubType == (int)NodeSubTypes.BasicLamp)
            {
                lampData.Lamp = (LampGeometry)geo;
                lampData.Lamp.LinkOnly = true;
            }
            if (geo.NodeType == (int)NodeTypes.Module)
            {
                lampData.Module = (Module)geo;
                lampData.Module.LinkOnly = true;
            }
        }

        // Valid lamp data needs equipment plus a lamp or a module. For example, equipment with
        // only a module passes, while a lamp without equipment does not.
        if (lampData.Equip != null && (lampData.Lamp != null || lampData.Module != null))
        {
            return lampData;
        }
        if (throwException)
        {
            throw new ArgumentException("No LampData found");
        }
        return null;
    }

    internal LEO GetLEO(GeometryCombi geoCombi, bool throwException)
    {
        var leo = new LEO();
        // Starts at -1 so the first optional combination gets ID 0, the second gets 1, and so on.
        int optionalID = -1;
        foreach (var geo in geoCombi.Geometries)
        {
            if (geo.NodeSubType == (int)NodeSubTypes.LEOGeometry)
            {
                leo.LightEmittingSurface = (PhotometricGeometry)geo;
                break;
            }
        }

        // The first sub-combination that yields complete lamp data becomes the LEO's main lamp
        // data and ends this loop. Sub-combinations examined before it are searched for a
        // standalone equipment whose optional geometries supply retrofit lamps instead.
        foreach (var subCombi in geoCombi.GeometryCombis)
        {
            var ld = GetLampData(subCombi, false);
            if (ld != null)
            {
                leo.LampData = ld;
                break;
            }

            // search for other equipments - these would represent retrofit kits
            Equipment equip = null;
            foreach (var geo in subCombi.Geometries)
            {
                if (geo.NodeType == (int)NodeSubTypes.Equipment && geo.NodeSubType == (int)NodeSubTypes.Equipment)
                {
                    equip = (Equipment)geo;
                }
            }
            if (equip != null)
            {
                // for retrofit
                foreach (var geoOptional in subCombi.GeometryOptionals)
                {
                    foreach (var geo in geoOptional.Geometries)
                    {
                        if (geo.NodeType == (int)NodeTypes.Equipment && geo.NodeSubType == (int)NodeSubTypes.BasicLamp)
                        {
                            var lampData = new LampData
                            {
                                Equip = equip,
                                Lamp = (LampGeometry)geo
                            };
                            leo.LampDataOptionals.Add(lampData);
                        }
                    }
                }
            }
        }
        // Every optional combination is examined. Lamp data found inside it is tagged with that
        // combination's index, while retrofit lamps found here are added without setting
        // OptionalID.
        foreach (var subCombi in geoCombi.GeometryCombiOptionals)
        {
            optionalID++;
            foreach (var geoCombiSub in subCombi.GeometryCombis)
            {
                var ld = GetLampData(geoCombiSub, false);
                if (ld != null)
                {
                    var thisLD = ld;
                    thisLD.OptionalID = optionalID;
                    leo.LampDataOptionals.Add(thisLD);
                }

                // search for other equipments - these would represent retrofit kits
                Equipment equip = null;
                foreach (var geo in geoCombiSub.Geometries)
                {
                    if (geo.NodeType == (int)NodeSubTypes.Equipment && geo.NodeSubType == (int)NodeSubTypes.Equipment)
                    {
                        equip = (Equipment)geo;
                    }
                }
                if (equip != null)
                {
                    // for retrofit
                    foreach (var geoOptional in geoCombiSub.GeometryOptionals)
                    {
                        foreach (var geo in geoOptional.Geometries)
                        {
                            if (geo.NodeType == (int)NodeTypes.Equipment && geo.NodeSubType == (int)NodeSubTypes.BasicLamp)
                            {
                                var lampData = new LampData
                                {
                                    Equip = equip,
                                    Lamp = (LampGeometry)geo
                                };
                                leo.LampDataOptionals.Add(lampData);
                            }
                        }
                    }
                }
            }
        }

        // A LEO needs a light-emitting surface and at least one lamp source, either main or
        // optional. For example, a surface whose only source is a retrofit lamp still qualifies.
        if (leo.LightEmittingSurface != null && (leo.LampData != null || leo.LampDataOptionals.Count > 0))
        {
            return leo;
        }
        if (throwException)
        {
            throw new ArgumentException("No LEO found");
        }
        return null;
    }
}
