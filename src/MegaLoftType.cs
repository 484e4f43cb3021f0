public enum MegaLoftType
{
    /// <summary>
    /// Kind of loft to build: simple, complex, clone or scatter.
    /// </summary>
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
