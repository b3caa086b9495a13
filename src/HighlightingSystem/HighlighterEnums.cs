/*
 * Groups the option enums for highlighting: highlighter mode, easing curves, loop behaviour, blur
 * directions, renderer filtering and anti-aliasing choices.
 */
namespace HighlightingSystem
{
	public enum HighlighterMode
	{
		/// <summary>
		/// Disabled is set to -1 so that Default starts at 0 and Overlay and Occluder keep 1 and 2.
		/// </summary>
		Disabled = -1,
		Default,
		Overlay,
		Occluder
	}
	public enum Easing
	{
		Linear, 
		QuadIn, 
		QuadOut, 
		QuadInOut, 
		CubicIn, 
		CubicOut, 
		CubicInOut,
		SineIn,
		SineOut,
		SineInOut
	}
	
	public enum LoopMode
	{
		Once,
		Loop,
		PingPong,
		ClampForever
	}
	
	public enum BlurDirections
	{
		Diagonal, Straight, All
	}
	
	public enum RendererFilterMode
	{
		None, Include, Exclude
	}
	
	public enum AntiAliasing
	{
		QualitySettings, Disabled, MSAA2x, MSAA4x, MSAA8x
	}
}
