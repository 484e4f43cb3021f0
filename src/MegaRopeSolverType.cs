/// <summary>
/// Rope simulation integrators: Euler or Verlet.
/// </summary>
public enum MegaRopeSolverType
{
    Euler,
    Verlet,
}
