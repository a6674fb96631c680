/*
 * Plain data for one death-area step, filled from JSON by the data provider and looked up by step
 * index.
 */
namespace ShooterEngine.GameCore.Game.Survival.DeathArea.Data
{
    public class DeathAreaStepData
    {
        public int StepIndex { get; set; }
        public float DecreaseTime { get; set; }
        public float TargetRadius { get; set; }
        public float DelayBefore { get; set; }
        public float DelayAfter { get; set; }
        public float Damage { get; set; }
    }
}
