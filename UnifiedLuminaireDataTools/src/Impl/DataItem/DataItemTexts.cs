/*
 * Adapts the extended text dictionary base to data-item text containers by supplying how entries
 * are created and read. A base-section value is read as a new container filled by Load. For the
 * extended section, the new container starts empty and ReadExtendedValue fills only OrderNo and
 * TenderText through LoadExtended.
 */
using UnifiedLuminaireDataTools.Abstract.DataItem;
using UnifiedLuminaireDataTools.Impl.Common;

namespace UnifiedLuminaireDataTools.Impl.DataItem
{
    public class DataItemTexts : TextDictionaryExtendedBase<IDataItemTextContainer>, IDataItemTexts
    {
        protected override IDataItemTextContainer CreateEmpty() { return new DataItemTextContainer(); }

        protected override IDataItemTextContainer ReadValue(BinaryReader reader)
        {
            var container = new DataItemTextContainer();
            container.Load(reader);
            return container;
        }

        /// <summary>
        /// The reader is not used; the container returned starts with all five fields empty.
        /// </summary>
        protected override IDataItemTextContainer CreateNewExtendedValue(BinaryReader reader) { return CreateEmpty(); }

        protected override void ReadExtendedValue(IDataItemTextContainer container, BinaryReader reader) { container.LoadExtended(reader); }
    }
}
