namespace Landeno.PhotometrySuite.Analytics.Abstractions
{
	using System;

	/// <summary>
	/// Beam Type classifications defined in IES TM-15-11
	/// </summary>
	public enum OutdoorLuminaireClassificationNEMA
	{
		/// <summary>
		/// Values 1 to 7 equal the BT number, so casting gives the beam type.
		/// </summary>
		Undefined = 0, 
		BeamType1 = 1, //BT-1
		BeamType2 = 2, // BT-2
		BeamType3 = 3, // BT-3
		BeamType4 = 4, // BT-4
		BeamType5 = 5, // BT-5
		BeamType6 = 6, // BT-6
		BeamType7 = 7, // BT-7
		Type1 = BeamType1,
		Type2 = BeamType2,
		Type3 = BeamType3,
		Type4 = BeamType4,
		Type5 = BeamType5,
		Type6 = BeamType6,
		Type7 = BeamType7,
	}
}
