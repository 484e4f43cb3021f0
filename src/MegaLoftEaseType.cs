/// <summary>
/// Ten easing curve shapes for lofts, from Sine through Lerp.
/// </summary>
public enum MegaLoftEaseType { Sine, Expo, Circ, Quad, Cubic, Quart, Quint, Back, Square, Lerp }
