/// <summary>
/// Loft kinds, grouped as simple or complex, clone variants and scatter variants.
/// </summary>
public enum MegaLoftType
{
    Simple,
    Complex,
    Clone,
    CloneRules,
    CloneSimple,
    CloneSpline,
    CloneSplineRules,
    CloneSplineSimple,
    Scatter,
    ScatterSimple,
    ScatterSpline,
}
