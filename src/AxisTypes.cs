/*
 * Input axis names, with none as the value for no axis.
 */
using UnityEngine;

public enum AxisTypes
{
    Horizontal,
    Vertical,
    DPadH,
    DPadV,
    none
}
