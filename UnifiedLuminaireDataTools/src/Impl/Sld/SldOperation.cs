/*
 * Represents one operation of an SLD product and links back to its parent product; only ArticleId
 * and OperationType go into the binary record.
 */
using System.IO;
using OblaNix.Extensions;
using UnifiedLuminaireDataTools.Abstract.Sld;
using UnifiedLuminaireDataTools.Impl.Common;

namespace UnifiedLuminaireDataTools.Impl.Sld;

public class SldOperation : ItemBase, ISldOperation
{
    #region Properties

    #region ISldOperation

    public ISldProduct Parent { get; set; }

    public int ArticleId { get; set; }

    public SldOperationType OperationType { get; set; }

    public SldOperationStatus OperationStatus { get; set; }

    #endregion

    #endregion

    #region Constructor

    public SldOperation()
    {
        ArticleId = 0;
        OperationType = SldOperationType.Undefined;
        OperationStatus = SldOperationStatus.Undefined;
    }

    /// <summary>
    /// SldProduct passes itself here when it reads operations, so each loaded operation points back
    /// to its product.
    /// </summary>
    public SldOperation(ISldProduct parent)
        : this()
    {
        Parent = parent;
    }

    #endregion

    #region Methods

    #region Overrides

    /// <summary>
    /// OperationStatus is neither read nor written, so it keeps whatever value it had, which is
    /// Undefined for a fresh object.
    /// </summary>
    public override void Load(BinaryReader reader)
    {
        ArticleId = reader.ReadInt32();
        OperationType = reader.ReadEnum<SldOperationType>();
    }

    public override void Save(BinaryWriter writer)
    {
        writer.Write(ArticleId);
        writer.WriteEnum(OperationType);
    }

    #endregion

    #endregion
}
