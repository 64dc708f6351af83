namespace Landeno.PhotometrySuite.Analytics.Abstractions
{
	/// <summary>
	/// The luminous solid angle of the distribution.
	/// </summary>
	/// <remarks>
	/// A spherical sector (Kugelsektor in German) is a portion of a sphere cut off by a cone with its apex at the center of the sphere. It comprises a portion of a ball bound by a spherical cap at the top and the phere sector's conical base at the bottom.
	/// https://mathworld.wolfram.com/SphericalSector.html
	/// </remarks>
	public enum SolidAngleType
	{
		/// <summary>
		/// The forward sector to 30 ° 
		/// </summary>
		FL, 

		/// <summary>
		/// The forward sector to 40 °
		/// </summary>
		FM,
		
		/// <summary>
		/// The forward sector to 50 °
		/// </summary>
		FH,
		
		/// <summary>
		/// The forward sector to 60 °
		/// </summary>
		FVH,

		/// <summary>
		/// The total forward sector to 90 °
		/// </summary>
		FTotal,
		
		/// <summary>
		/// The backward sector to 30 ° 
		/// </summary>
		BL, 

		/// <summary>
		/// The backward sector to 40 °
		/// </summary>
		BM, 

		/// <summary>
		/// The backward sector to 50 °
		/// </summary>
		BH, 

		/// <summary>
		/// The backward sector to 60 °
		/// </summary>
		BVH, 

		/// <summary>
		/// The total backward sector to 90 °
		/// </summary>
		BTotal,

		/// <summary>
		/// The uplight sector to 30 ° from vertical axis
		/// </summary>
		UL, 

	
		/// <summary>
		/// The uplight sector to 60 ° from vertical axis
		/// </summary>
		UH,

		/// <summary>
		/// Total uplight sector.
		/// </summary>
		UTotal,

		/// <summary>
		/// The downward sector starting at 180 ° (nadir) to 160 from nadir. 
		/// </summary>
		DownwardSS,


		/// <summary>
		/// The downward sector starting at 180 ° (nadir) to 120 from nadir.
		/// </summary>
		DownwardHS,

		/// <summary>
		/// The upward sector starting at 0 ° (zenith) to 20 from zenith. 
		/// </summary>
		UpwardSS,


		/// <summary>
		/// The upward sector starting at 0 ° (zenith) to 60 from zenith. 
		/// </summary>
		UpwardHS,

		/// <summary>
		/// The whole forward half (as FTotal), listed again in the BUG table.
		/// </summary>
		ForwardLight,

		/// <summary>
		/// The whole backward half (as BTotal), listed again in the BUG table.
		/// </summary>
		BackLight,

		/// <summary>
		/// The upper half (90° to 180°) over the forward C planes (0° to 180°).
		/// </summary>
		Forward200,

		/// <summary>
		/// The upper half (90° to 180°) over the backward C planes (180° to 360°).
		/// </summary>
		Backward200,

		_00To30 = FL,
		_30To60 = FM,
		_60To80 = FH,
		_80To90 = FVH,
		Forward = FTotal,
		BackLow = BL,
		BackMedium = BM,
		BackHigh = BH,
		BackVeryHigh = BVH,
		Backward = BTotal,
		UplightLow = UL,
		UplightHigh = UH,
		Uplight = UTotal,
	}
}
