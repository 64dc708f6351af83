using Landeno.PhotometrySuite.Analytics.Abstractions;
using Landeno.PhotometrySuite.Core.MathFunctions;

namespace Landeno.PhotometrySuite.Analytics.CIE.Utilization;

/// <summary>
/// contains parameters needed for creating a <see cref="FieldArrangement"/>.
/// </summary>
public class FieldArrangementParams : IFieldArrangementParams
{
    #region Constructors and Destructor

    /// <summary>
    /// Initializes a new instance of the <see cref="FieldArrangementParams"/> class.
    /// </summary>
    public FieldArrangementParams()
    {
        // Defaults are in the room's length unit; the 0.1 luminaire is strictly smaller than the
        // default 5.6 by 3.6 field, so FieldArrangement.Create accepts them.
        Width = 3.6;
        Length = 5.6;
        LumLength = 0.1;
        LumWidth = 0.1;
        LumHeight = 0.1;
        // FieldArrangement.Create accepts any suspension down to minus the luminaire height.
        Suspension = 0;
        FieldRotationInDegree = 0;
        LumRotationInDegree = 0;
        Origin = new Point3D();
        // Upper limit on the count passed to the arrangement base class; line and single
        // arrangements pass the same 50000.
        MaxCountOfLuminaires = 50000;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FieldArrangementParams"/> class.
    /// </summary>
    /// <param name="roomParams">The room parameters.</param>
    public FieldArrangementParams(IRoomParams roomParams) : this()
    {
        // Only field size and origin come from the room; luminaire size, suspension and rotations
        // keep the defaults above.
        Length = roomParams.Length;
        Width = roomParams.Width;
        Origin = roomParams.Origin;
    }

    #endregion Constructors and Destructor

    #region Properties

    /// <summary>
    /// Gets or sets the length of the field.
    /// </summary>
    /// <value>
    /// The length of the field.
    /// </value>
    public double Length { get; set; }

    /// <summary>
    /// Gets or sets the width of the field.
    /// </summary>
    /// <value>
    /// The width of the field.
    /// </value>
    public double Width { get; set; }

    /// <summary>
    /// Gets or sets the length of the luminaire.
    /// </summary>
    /// <value>
    /// The length of the luminaire.
    /// </value>
    public double LumLength { get; set; }

    /// <summary>
    /// Gets or sets the width of the luminaire.
    /// </summary>
    /// <value>
    /// The width of the luminaire.
    /// </value>
    public double LumWidth { get; set; }

    /// <summary>
    /// Gets or sets the height of the luminaire.
    /// </summary>
    /// <value>
    /// The height of the luminaire.
    /// </value>
    public double LumHeight { get; set; }

    /// <summary>
    /// Gets or sets the suspension.
    /// </summary>
    /// <value>
    /// The suspension.
    /// </value>
    public double Suspension { get; set; }

    /// <summary>
    /// Gets or sets the field rotation in degree.
    /// </summary>
    /// <value>
    /// The field rotation in degree.
    /// </value>
    public double FieldRotationInDegree { get; set; }

    /// <summary>
    /// Gets or sets the luminaire rotation in degree.
    /// </summary>
    /// <value>
    /// The luminaire rotation in degree.
    /// </value>
    public double LumRotationInDegree { get; set; }

    /// <summary>
    /// Gets or sets the origin.
    /// </summary>
    /// <value>
    /// The origin.
    /// </value>
    public Point3D Origin { get; set; }

    /// <summary>
    /// Maximum allowed number of luminaires.
    /// </summary>
    public int MaxCountOfLuminaires { get; set; }

    #endregion Properties
}
