namespace UnifiedLuminaireDataTools.Abstract.LightEmittingObj
{
    using System.Collections.Generic;

    using DataItem;
    using Common;
    using LampData;
    using OblaNix.Impl.MathTypes;
    using Photometry;

    /// <summary>
    /// Info section <code>[LUMINAIRE]</code>
    /// </summary>
    public interface IUldLightEmittingObject : IUldItem, IContainer
    {
        /// <summary>
        /// Gets or sets the parent object of this instance.
        /// </summary>
        /// <value>
        /// A reference of the container object.
        /// </value>
        IUldDataItem Parent { get; set; }

        /// <summary>
        /// Gets a value indicating whether the instance is emergency lamp.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is emergency lamp; otherwise, <c>false</c>.
        /// </value>
        bool IsEmergency { get; internal set; }

        /// <summary>
        /// Gets the list of integrated lamps.
        /// </summary>
        /// <value>
        /// A list with one or more lamp informations.
        /// </value>
        IList<IUldLampData> LampDatas { get; }

        /// <summary>
        /// Gets or sets the photometric object.
        /// </summary>
        /// <value>
        /// Copy within the luminaire data section <code>[PHOTOMETRY]</code>.
        /// </value>
        IUldPhotometricObject PhotometricObject { get; set; }

        /// <summary>
        /// Gets or sets the light distribution type.
        /// </summary>
        /// <value>
        /// The type of the dist.
        /// </value>
        LumDistType DistType { get; set; }

        /// <summary>
        /// Gets or sets the lvk rotation.
        /// </summary>
        /// <value>
        /// The lvk rotation angle.
        /// </value>
        double LvkRotation { get; set; }

        /// <summary>
        /// Gets or sets the rot distribution.
        /// </summary>
        /// <value>
        /// The rot dist [°].
        /// </value>
        double RotDist { get; set; }

        /// <summary>
        /// Gets or sets the rot maximum angle.
        /// </summary>
        /// <value>
        /// The rot maximum angle [°].
        /// </value>
        double RotMax { get; set; }

        /// <summary>
        /// Gets or sets the rot minimum angle.
        /// </summary>
        /// <value>
        /// The rot minimum angle [°].
        /// </value>
        double RotMin { get; set; }

        /// <summary>
        /// Gets or sets the tilt distribution.
        /// </summary>
        /// <value>
        /// The tilt dist [°].
        /// </value>
        double TiltDist { get; set; }

        /// <summary>
        /// Gets or sets the tilt maximum.
        /// </summary>
        /// <value>
        /// The tilt maximum angle [°].
        /// </value>
        double TiltMax { get; set; }

        /// <summary>
        /// Gets or sets the tilt minimum.
        /// </summary>
        /// <value>
        /// The tilt minimum angle [°].
        /// </value>
        double TiltMin { get; set; }

        /// <summary>
        /// Gets or sets the shape2 d.
        /// </summary>
        /// <value>
        /// The shape two dimension.
        /// </value>
        LightEmittingPartShape Shape2D { get; set; }

        /// <summary>
        /// Gets or sets the size.
        /// </summary>
        /// <value>
        /// The size [m].
        /// </value>
        Vector3D Size { get; set; }

        /// <summary>
        /// Gets or sets the rotation.
        /// </summary>
        /// <remarks>
        /// A standing fitting is a vertical arrangement with C0 oriented to b and the bottom with downlight oriented to –a.
        /// </remarks>
        /// <value>
        /// The rotation [rad].
        /// </value>
        Vector3D Rotation { get; set; }

        /// <summary>
        /// Gets or sets the position of this instance within the parent object.
        /// </summary>
        /// <value>
        /// The position [m].
        /// </value>
        Vector3D Position { get; set; }

        /// <summary>
        /// Gets or sets the DIM value.
        /// </summary>
        /// <value>
        /// The value for dimming control [0 .. 100]%.
        /// </value>
        double DimValue { get; set; }

        /// <summary>
        /// Gets or sets the name of this instance.
        /// </summary>
        /// <value>
        /// The name of this instance.
        /// </value>
        string Name { get; set; }

        /// <summary>
        /// Gets the types of the missing value informations.
        /// </summary>
        /// <value>
        /// The type of the missing value informations.
        /// </value>
        MissingValues MissingValues { get; }

        /// <summary>
        /// Gets or sets the installation height correction factor for C0
        /// </summary>
        /// <returns>
        /// Installation height correction factors for C0
        /// </returns>
        double HeightC0 { get; set; }
        /// <summary>
        /// Gets or sets the installation height correction factor for C90
        /// </summary>
        /// <returns>
        /// Installation height correction factors for C90
        /// </returns>
        double HeightC90 { get; set; }
        /// <summary>
        /// Gets or sets the installation height correction factor for C180
        /// </summary>
        /// <returns>
        /// Installation height correction factors for C180
        /// </returns>        
        double HeightC180 { get; set; }
        /// <summary>
        /// Gets or sets the installation height correction factor for C270
        /// </summary>
        /// <returns>
        /// Installation height correction factors for C270
        /// </returns>
        double HeightC270 { get; set; }

        /// <summary>
        /// Gets or sets the type of the maintenance.
        /// </summary>
        /// <value>
        /// The type of the maintenance.
        /// </value>
        MaintenanceLuminaireType MaintenanceType { get; set; }

        /// <summary>
        /// Gets or sets the parasitic power.
        /// </summary>
        /// <value>
        /// The parasitic power.
        /// </value>
        double ParasiticPower { get; set; }

        /// <summary>
        /// Gets the lamp selection datas.
        /// </summary>
        /// <value>
        /// The lamp selection datas.
        /// </value>
        List<ILampSelectionData> LampSelectionDatas { get; }

        /// <summary>
        /// Gets or sets a value indicating whether [lamp can override photometry].
        /// </summary>
        /// <value>
        /// <c>true</c> if [lamp can override photometry]; otherwise, <c>false</c>.
        /// </value>
        bool LampCanOverridePhotometry { get; set; }

        /// <summary>
        /// Gets or sets the LEO lamp update options.
        /// </summary>
        /// <value>
        /// The LEO lamp update.
        /// </value>
        LampUpdate LampUpdate { get; set; }

        /// <summary>
        /// Gets or sets the standby power of the luminaire.
        /// </summary>
        /// <value>
        /// The standby power in watts (<code>W</code>).
        /// </value>
        double StandbyPower { get; set; }

        /// <summary>
        /// Gets or sets the battery charging power.
        /// </summary>
        /// <value>
        /// The battery charging power in watts (<code>W</code>).
        /// </value>
        double ChargingPower { get; set; }

        /// <summary>
        /// An identifier for this instance within a LDC file.
        /// </summary>
        /// <value>
        /// The LDC identifier (Must be <code>><code>0</code></code>).
        /// </value>
        /// <remarks>
        /// This identifier is used to define relationships between an item of class <code>IUldLuminaire</code> and an item of class <code>IUldMounting</code>.
        /// </remarks>
        int Id { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether physical values are absolute.
        /// </summary>
        /// <value>
        ///   <c>true</c> if absolute; otherwise, <c>false</c> for relative.
        /// </value>
        bool IsAbsolutePhotometry { get; set; }

        /// <summary>
        /// Gets the maintenance factors.
        /// </summary>
        /// <value>
        /// The maintenance factors.
        /// </value>
        ILeoMaintenanceFactors MaintenanceFactors { get; }

        /// <summary>
        /// Gets the texts container.
        /// </summary>
        /// <value>
        /// The texts.
        /// </value>
        ILeoTexts Texts { get; }
    }
}
