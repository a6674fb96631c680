/*
 * Serializable inspector data that describes bot routes as arrays of start and finish point object
 * pairs.
 */
namespace ShooterEngine.GameCore.Game.Polygon.SpawnPoints.Views
{
    using System;
    using UnityEngine;

    [Serializable]
    public class SpawnPointsForWayPair
    {
        public GameObject StartPoint;
        public GameObject FinishPoint;
    }

    [Serializable]
    public class BotsGroupWayPoints
    {
        public SpawnPointsForWayPair[] SpawnPointsPairs;
    }
}
