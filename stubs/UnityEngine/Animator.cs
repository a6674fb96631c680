// Stand-in for UnityEngine.Animator (Unity animation module): keeps its parameters, state, layer weights and IK/look-at goals; no clip is played.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();
        private readonly Dictionary<object, object> _goals = new Dictionary<object, object>();
        private readonly Dictionary<int, float> _layerWeights = new Dictionary<int, float>();

        internal string State { get; private set; }

        public void SetFloat(string name, float value) => _parameters[name] = value;

        public void SetBool(string name, bool value) => _parameters[name] = value;

        public bool GetBool(string name) => _parameters.TryGetValue(name, out var value) && value is bool b && b;

        /// <summary>
        /// Stays true, as no transition ever consumes it, so GetBool then reads it as true; in
        /// Unity a trigger resets once used.
        /// </summary>
        public void SetTrigger(string name) => _parameters[name] = true;

        public void Play(string stateName) => State = stateName;

        public void SetLayerWeight(int layerIndex, float weight) => _layerWeights[layerIndex] = weight;

        public Transform GetBoneTransform(HumanBodyBones humanBoneId)
        {
            // Finds a child named as the bone's enum value, where Unity maps bones through the
            // humanoid avatar.
            return GetComponentsInChildren<Transform>(true).FirstOrDefault(t => t.name == humanBoneId.ToString());
        }

        public void SetLookAtWeight(float weight, float bodyWeight, float headWeight, float eyesWeight, float clampWeight) => _goals["LookAtWeight"] = new[] { weight, bodyWeight, headWeight, eyesWeight, clampWeight };

        public void SetLookAtPosition(Vector3 lookAtPosition) => _goals["LookAtPosition"] = lookAtPosition;

        public void SetIKPositionWeight(AvatarIKGoal goal, float value) => _goals[(goal, "PositionWeight")] = value;

        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) => _goals[(goal, "Position")] = goalPosition;

        public void SetIKRotationWeight(AvatarIKGoal goal, float value) => _goals[(goal, "RotationWeight")] = value;

        public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) => _goals[(goal, "Rotation")] = goalRotation;
    }

    public enum AvatarIKGoal
    {
        LeftHand = 2,
        RightHand = 3
    }

    public enum HumanBodyBones
    {
        LeftHand = 17,
        RightHand = 18
    }
}
