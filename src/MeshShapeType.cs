/// <summary>
/// Mesh shapes: Fill, Tube, Box or Ribbon.
/// </summary>
public enum MeshShapeType
{ 
    Fill,
    Tube,
    Box,
    Ribbon,
}
