public enum MegaRopeSolverType
{
    /// <summary>
    /// Integration method for rope simulation: Euler or Verlet.
    /// </summary>
    Euler,
    Verlet,
}
