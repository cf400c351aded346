// Stand-in for UnityEngine.Animator (the engine is not rebuilt): keeps its parameters, IK targets and current state per layer; the state's time advances each frame; no clips are sampled and no animation events fire.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }

    public enum AvatarTarget { Root, Body, LeftFoot, RightFoot, LeftHand, RightHand }

    public enum HumanBodyBones
    {
        Hips, LeftUpperLeg, RightUpperLeg, LeftLowerLeg, RightLowerLeg, LeftFoot, RightFoot, Spine, Chest, Neck, Head,
        LeftShoulder, RightShoulder, LeftUpperArm, RightUpperArm, LeftLowerArm, RightLowerArm, LeftHand, RightHand,
        LeftToes, RightToes, LeftEye, RightEye, Jaw, UpperChest = 54
    }

    public struct MatchTargetWeightMask
    {
        public Vector3 positionXYZWeight;
        public float rotationWeight;
        public MatchTargetWeightMask(Vector3 positionXYZWeight, float rotationWeight)
        {
            this.positionXYZWeight = positionXYZWeight;
            this.rotationWeight = rotationWeight;
        }
    }

    public struct AnimatorStateInfo
    {
        internal string m_Name;
        internal string m_Layer;
        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }
        public float speed { get; internal set; }

        public bool IsName(string name)
        {
            if (string.IsNullOrEmpty(m_Name) || name == null) return false;
            return name == m_Name || name == m_Layer + "." + m_Name || name.EndsWith("." + m_Name) || m_Name.EndsWith("." + name);
        }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        private readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
        private readonly Dictionary<string, int> m_Ints = new Dictionary<string, int>();
        private readonly Dictionary<int, string> m_StateNames = new Dictionary<int, string>();
        private readonly Dictionary<int, float> m_StateTimes = new Dictionary<int, float>();
        private readonly Dictionary<AvatarIKGoal, Vector3> m_IKPositions = new Dictionary<AvatarIKGoal, Vector3>();
        private readonly Dictionary<AvatarIKGoal, Quaternion> m_IKRotations = new Dictionary<AvatarIKGoal, Quaternion>();
        private readonly Dictionary<AvatarIKGoal, float> m_IKPositionWeights = new Dictionary<AvatarIKGoal, float>();
        private readonly Dictionary<AvatarIKGoal, float> m_IKRotationWeights = new Dictionary<AvatarIKGoal, float>();

        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        /// <summary>
        /// Always zero here; Unity reports how far root motion moved the avatar in the last
        /// evaluated frame.
        /// </summary>
        public Vector3 deltaPosition => Vector3.zero;
        private float m_LookAtWeight;
        private Vector3 m_LookAtPosition;

        public void SetFloat(string name, float value) => m_Floats[name] = value;
        public void SetFloat(string name, float value, float dampTime, float deltaTime)
        {
            float current = GetFloat(name);
            m_Floats[name] = dampTime <= 0f ? value : current + (value - current) * Mathf.Clamp01(deltaTime / dampTime);
        }
        public float GetFloat(string name) => m_Floats.TryGetValue(name, out var v) ? v : 0f;
        public void SetBool(string name, bool value) => m_Bools[name] = value;
        public bool GetBool(string name) => m_Bools.TryGetValue(name, out var v) && v;
        /// <summary>
        /// The trigger stays set until ResetTrigger; Unity also clears it when a transition
        /// consumes it.
        /// </summary>
        public void SetTrigger(string name) => m_Bools[name] = true;
        public void ResetTrigger(string name) => m_Bools[name] = false;
        public void SetInteger(string name, int value) => m_Ints[name] = value;

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            // A negative layer means layer 0 here; Unity plays the first state with that name on
            // any layer.
            int l = layer < 0 ? 0 : layer;
            bool same = m_StateNames.TryGetValue(l, out var current) && current == stateName;
            m_StateNames[l] = stateName;
            if (!float.IsNegativeInfinity(normalizedTime)) m_StateTimes[l] = normalizedTime;
            else if (!same) m_StateTimes[l] = 0f;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            m_StateNames.TryGetValue(layerIndex, out var name);
            m_StateTimes.TryGetValue(layerIndex, out var time);
            // Length and speed are fixed at 1, so normalizedTime grows by Animator speed each
            // second; Unity reports the state's own clip length and speed.
            return new AnimatorStateInfo
            {
                m_Name = name,
                m_Layer = layerIndex == 0 ? "Base Layer" : "Layer " + layerIndex,
                normalizedTime = time,
                length = 1f,
                speed = 1f
            };
        }

        /// <summary>
        /// Always false here; Unity returns true while the layer blends between two states.
        /// </summary>
        public bool IsInTransition(int layerIndex) => false;

        internal override void EngineUpdate()
        {
            foreach (var layer in new List<int>(m_StateTimes.Keys))
                m_StateTimes[layer] += Time.deltaTime * speed;
        }

        /// <summary>
        /// IK goals, weights and look-at settings are only stored here; unlike Unity, no IK pass
        /// moves any bone.
        /// </summary>
        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) => m_IKPositions[goal] = goalPosition;
        public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) => m_IKRotations[goal] = goalRotation;
        public void SetIKPositionWeight(AvatarIKGoal goal, float value) => m_IKPositionWeights[goal] = value;
        public void SetIKRotationWeight(AvatarIKGoal goal, float value) => m_IKRotationWeights[goal] = value;

        public Vector3 GetIKPosition(AvatarIKGoal goal)
        {
            if (m_IKPositions.TryGetValue(goal, out var p)) return p;
            Transform bone = GetBoneTransform((HumanBodyBones)System.Enum.Parse(typeof(HumanBodyBones), goal.ToString()));
            return bone != null ? bone.position : transform.position;
        }

        public void SetLookAtWeight(float weight, float bodyWeight = 0f, float headWeight = 1f, float eyesWeight = 0f, float clampWeight = 0.5f) => m_LookAtWeight = weight;
        public void SetLookAtPosition(Vector3 lookAtPosition) => m_LookAtPosition = lookAtPosition;

        /// <summary>
        /// Found here by name among the descendants; Unity maps bones through the humanoid Avatar.
        /// </summary>
        public Transform GetBoneTransform(HumanBodyBones humanBoneId) => FindBone(transform, humanBoneId.ToString());

        private static Transform FindBone(Transform t, string bone)
        {
            for (int i = 0; i < t.childCount; i++)
            {
                Transform c = t.GetChild(i);
                if (c.name != null && (c.name == bone || c.name.EndsWith(":" + bone) || c.name.EndsWith("_" + bone) || c.name.EndsWith(" " + bone))) return c;
                Transform found = FindBone(c, bone);
                if (found != null) return found;
            }
            return null;
        }

        public void SetBoneLocalRotation(HumanBodyBones humanBoneId, Quaternion rotation)
        {
            Transform bone = GetBoneTransform(humanBoneId);
            if (bone != null) bone.localRotation = rotation;
        }

        /// <summary>
        /// Does nothing here; Unity moves the avatar so the body part reaches the target.
        /// </summary>
        public void MatchTarget(Vector3 matchPosition, Quaternion matchRotation, AvatarTarget targetBodyPart, MatchTargetWeightMask weightMask, float startNormalizedTime, float targetNormalizedTime = 1f) { }
    }
}
