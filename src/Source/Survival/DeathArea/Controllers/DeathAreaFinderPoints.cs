/*
 * Picks a spot near a given position that has the fewest characters inside a circle of radiusArea.
 * The constructor lays out fixed candidate points, and characters are then added as 2D points.
 * GetMinPoints scores each candidate by counting the characters within the radius. Added
 * characters stay in the list across calls, since nothing clears them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Survival.DeathArea.Controllers
{
	public class DeathAreaFinderPoints
	{
		private const int CountSectors = 6;
		private const int CountIterations = 3;
		private readonly float _radiusArea;
		
		private readonly List<Vector2> _checkPoints;
		private readonly List<Vector2> _characterPoints;

		public DeathAreaFinderPoints(Vector2 aroundPosition, float radiusArea, float maxShift, int capacityCharacters = 15)
		{
			_radiusArea = radiusArea;
			
			const float delta = Mathf.PI * 2 / CountSectors;
			// Candidate 0 is the centre itself; the capacity of 1 + 3*6 = 19 covers the centre
			// plus three rings of six points.
			_checkPoints = new List<Vector2>(1 + CountIterations * CountSectors) { aroundPosition };
			var shift = maxShift / CountIterations;

			for (int iIteration = 0; iIteration < CountIterations; iIteration++)
			{
				// Rings sit at equal steps out to maxShift: with maxShift 30 the radii are 10, 20
				// and 30. Each ring has a point every 60 degrees, so the sector-1 point of ring 1
				// is offset by (5, 8.66).
				var radius = shift * (iIteration + 1);
				for (int iSector = 0; iSector < CountSectors; iSector++)
				{
					var angle = delta * iSector;
					var side = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * radius;
					
					_checkPoints.Add(aroundPosition + side);
				}
			}

			_characterPoints = new List<Vector2>(capacityCharacters);
		}

		public void AddPointXY(Vector3 point)
		{
			// The implicit Vector3 to Vector2 conversion keeps x and y and drops z.
			_characterPoints.Add(point);
		}

		public void AddPointXZ(Vector3 point)
		{
			_characterPoints.Add(new Vector2(point.x, point.z));
		}

		public Vector3 GetMinPoints()
		{
			var min = int.MaxValue;
			var point = 0;

			for (int i = 0; i < _checkPoints.Count; i++)
			{
				var sum = 0;

				for (int j = 0; j < _characterPoints.Count; j++)
				{
					var x = _characterPoints[j].x - _checkPoints[i].x;
					var y = _characterPoints[j].y - _checkPoints[i].y;
					var d = x * x + y * y;

					// Squared distances are compared so no square root is needed; a character
					// exactly on the edge is not counted.
					if (d < _radiusArea * _radiusArea)
					{
						// Once this candidate has more characters than the best so far it cannot
						// win, so the scan stops early.
						if (++sum > min)
						{
							break;
						}
					}
				}

				// The strict comparison keeps the earlier candidate on a tie, so with no
				// characters, or equal counts everywhere, the centre is returned.
				if (sum < min)
				{
					min = sum;
					point = i;
				}
			}

			return _checkPoints[point];
		}
	}
}
