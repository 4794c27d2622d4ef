namespace Infragistics.UltraGauge.Resources
{
	/// <summary>
	/// Texture styles used for fills.
	/// </summary>
	public enum Texture 
	{
		/// <summary>
		/// Arrow texture style
		/// </summary>
		Arrow,
	
		/// <summary>
		/// Bars texture style
		/// </summary>
		Bars,
		
		/// <summary>
		///  Blocks texture style
		/// </summary>
		Blocks,

		/// <summary>
		/// Boxes texture style
		/// </summary>
		Boxes,

		/// <summary>
		/// Button texture style
		/// </summary>
		Button,
		
		/// <summary>
		/// Canvas texture style
		/// </summary>
		Canvas,
		
		/// <summary>
		/// Carpet texture style
		/// </summary>
		Carpet,

		/// <summary>
		/// Circle texture style
		/// </summary>
		Circle,
		
		/// <summary>
		/// Cloud texture style
		/// </summary>
		Cloud,
		
		/// <summary>
		/// Crackle texture style
		/// </summary>
		Crackle,

		/// <summary>
		/// Crown Jewels texture style
		/// </summary>
		CrownJewels,

		/// <summary>
		/// Dark Grain texture style
		/// </summary>
		DarkGrain,

		/// <summary>
		/// Diamonds texture style
		/// </summary>
		Diamonds,

		/// <summary>
		/// Eye texture style
		/// </summary>
		Eye,

		/// <summary>
		/// Fabric A texture style
		/// </summary>
		FabricA,

		/// <summary>
		/// Fabric B texture style
		/// </summary>
		FabricB,

		/// <summary>
		/// Grain A texture style
		/// </summary>
		GrainA,

		/// <summary>
		/// Grain B texture style
		/// </summary>
		GrainB,

		/// <summary>
		/// Grain C texture style
		/// </summary>
		GrainC,

		/// <summary>
		/// Grate texture style
		/// </summary>
		Grate,

		/// <summary>
		/// Horizontal texture style
		/// </summary>
		Horizontal,
		
		/// <summary>
		/// LightGrain texture style
		/// </summary>
		LightGrain,
		
		/// <summary>
		/// MetalCurtains texture style
		/// </summary>
		MetalCurtains,
		
		/// <summary>
		/// MoltenRock texture style
		/// </summary>
		MoltenRock,
		
		/// <summary>
		/// Needles texture style
		/// </summary>
		Needles,
		
		/// <summary>
		/// Nubs texture style
		/// </summary>
		Nubs,
		
		/// <summary>
		/// PaperTowel texture style
		/// </summary>
		PaperTowel,
		
		/// <summary>
		/// Rings texture style
		/// </summary>
		Rings,
		
		/// <summary>
		/// Speckle texture style
		/// </summary>
		Speckle,

		/// <summary>
		/// Staples texture style
		/// </summary>
		Staples,

		/// <summary>
		/// TVStatic texture style
		/// </summary>
		TVStatic,

		/// <summary>
		/// TreeRoots texture style
		/// </summary>
		TreeRoots,

		/// <summary>
		/// TwirlA texture style
		/// </summary>
		TwirlA,
		
		/// <summary>
		/// TwirlB texture style
		/// </summary>
		TwirlB,

		/// <summary>
		/// Vague texture style
		/// </summary>
		Vague,

		/// <summary>
		/// Vertical texture style
		/// </summary>
		Vertical,

		/// <summary>
		/// Weave texture style
		/// </summary>
		Weave,

		/// <summary>
		/// Wood texture style
		/// </summary>
		Wood
	}
}
