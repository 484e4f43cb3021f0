// Stand-in for SleekInventorySystem's Matrix<T>: a fixed-size 2-D grid.
namespace SleekInventorySystem
{
	public class Matrix<T>
	{
		readonly T[,] cells;

		public Matrix(int sizeX, int sizeY) { cells = new T[sizeX, sizeY]; }

		public int SizeX { get { return cells.GetLength(0); } }
		public int SizeY { get { return cells.GetLength(1); } }

		public T this[int x, int y]
		{
			get { return cells[x, y]; }
			set { cells[x, y] = value; }
		}
	}
}
