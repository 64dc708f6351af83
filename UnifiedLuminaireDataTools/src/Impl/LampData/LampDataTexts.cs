/*
 * Supplies the lamp data text dictionary with LampDataTextContainer values. ReadValue builds a new
 * container and fills only its base fields. Extended data starts from an empty container, ignoring
 * the reader, and ReadExtendedValue then fills the extended fields of the given container.
 */
using System.IO;
using UnifiedLuminaireDataTools.Abstract.LampData;
using UnifiedLuminaireDataTools.Impl.Common;

namespace UnifiedLuminaireDataTools.Impl.LampData;

public class LampDataTexts : TextDictionaryExtendedBase<ILampDataTextContainer>, ILampDataTexts
{
    protected override ILampDataTextContainer CreateEmpty()
    {
        return new LampDataTextContainer();
    }

    protected override ILampDataTextContainer ReadValue(BinaryReader reader)
    {
        var container = new LampDataTextContainer();
        container.Load(reader);

        return container;
    }

    protected override ILampDataTextContainer CreateNewExtendedValue(BinaryReader reader)
    {
        return CreateEmpty();
    }

    protected override void ReadExtendedValue(ILampDataTextContainer container, BinaryReader reader)
    {
        container.LoadExtended(reader);
    }
}
