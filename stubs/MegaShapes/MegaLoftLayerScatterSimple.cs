// Stand-in for the MegaShapes loft scatter layer: holds its random seed, scatters nothing.
using UnityEngine;

public class MegaLoftLayerScatterSimple : MonoBehaviour
{
	public int Seed;
}
