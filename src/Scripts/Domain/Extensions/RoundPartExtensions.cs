/*
 * Score multiplier per round part: Start triples a score, Middle doubles it, and any other part
 * counts once.
 */
namespace Assets.Scripts.Domain.Extensions
{
	public static class RoundPartExtensions
	{
		public static int GetScoreMulFactor(this RoundPart roundPart)
		{
			switch (roundPart)
			{
				case RoundPart.Middle:
					return 2;
				case RoundPart.Start:
					return 3;
				default:
					return 1;
			}
		}
	}
}
