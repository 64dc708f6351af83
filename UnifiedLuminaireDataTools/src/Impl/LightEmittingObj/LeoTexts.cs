/*
 * Supplies the text dictionary base class with LeoTextContainer values, creating empty ones on
 * request and building each read value by loading a new container from the reader.
 */
using System.IO;
using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;
using UnifiedLuminaireDataTools.Impl.Common;

namespace UnifiedLuminaireDataTools.Impl.LightEmittingObj;

public class LeoTexts : TextDictionaryBase<ILeoTextContainer>, ILeoTexts
{
    protected override ILeoTextContainer CreateEmpty()
    {
        return new LeoTextContainer();
    }

    protected override ILeoTextContainer ReadValue(BinaryReader reader)
    {
        var container = new LeoTextContainer();
        container.Load(reader);

        return container;
    }
}
