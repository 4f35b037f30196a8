// The start: does the Unity player's part for the game's scripts (see README).
namespace Player
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			return 0;
		}
	}
}
