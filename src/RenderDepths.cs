/// <summary>
/// Ordered depth values for render layers, from Background at 1000 to Overlay at 5000, with game
/// layers in between.
/// </summary>
public enum RenderDepths
{
	Background = 1000,
	Opaque = 2000,
	Car = 2010,
	Obstacles = 2020,
	Road = 2090,
	Buildings = 2100,
	AlphaTest = 3000,
	Transparent = 4000,
	FloodLights = 4300,
	CarLights = 4500,
	Overlay = 5000
}
