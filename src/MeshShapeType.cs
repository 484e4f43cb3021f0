public enum MeshShapeType
{ 
    /// <summary>
    /// Cross-section shapes a generated mesh can take.
    /// </summary>
    Fill,
    Tube,
    Box,
    Ribbon,
}
