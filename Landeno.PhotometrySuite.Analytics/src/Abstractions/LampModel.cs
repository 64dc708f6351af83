namespace Landeno.PhotometrySuite.Analytics.Abstractions;

/// <summary>
/// How the useful flux of the EU energy label was found.
/// </summary>
public enum LampModel
{
	/// <summary>The flux of the best 60° cone (non-directional lamps).</summary>
	CosinusPhi,

	/// <summary>The flux of the best 60° cone of a wide beam (90° or more) not used for accent lighting.</summary>
	Exceptions,

	/// <summary>The flux of a 45° cone about the direction of the best 60° cone (directional lamps).</summary>
	ConeWithHighestFlux
}
