/// <summary>
/// Analog input sources, with none as the value for no axis.
/// </summary>
public enum AnalogTypes
{
    Left,
    Right,
    DPad,
    LTRT,
    none
}
