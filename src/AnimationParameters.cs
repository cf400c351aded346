using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The clips one BaseAnimation may play and, for each, the conditions (distance, speed, thickness,
/// height of the object ahead) under which it may start. A value of -1 means "nothing detected".
/// </summary>
[Serializable]
public class AnimationParameters
{
    public bool IsActive = true;
    public HeightType heightType;
    public List<Item> items = new List<Item>();

    [Serializable]
    public class EventOnAnimation
    {
        public string NameEvent;
        [Range(0f, 1f)] public float MomentOfEvent;
    }

    [Serializable]
    public class Item
    {
        public AnimationClip clip;
        public bool IsOverrideAnimation;
        public bool IsUnlock = true;
        public int Level;
        public CharacterState.States AnimationTypeStart;
        public CharacterState.States AnimationTypeNext;
        [Range(0f, 1f)] public float PercentToAnimationRun;
        [Range(0f, 1f)] public float PercentToAnimationEnd = 1f;
        public EventOnAnimation[] EventOnAnimations = new EventOnAnimation[0];
        public float SpeedAnimation = 1f;

        /// <summary>
        /// A check whose flag is off always passes; otherwise the value must lie in [x, y].
        /// </summary>
        public bool checkDistance;
        public Vector2 distanceToAction;
        public bool checkSpeed;
        public Vector2 speedToAction;
        public bool checkThickness;
        public Vector2 objectThickness;
        public bool checkHeight;
        public Vector2 heightToAction;

        public bool IsActiveMovingMode;
        public float HorizontalDeltaFromLedge = 0.3f;
        public float VerticalDeltaFromLedge = 1f;
        public float SpeedToSetPosition = 0.1f;

        public bool UseIK;
        public AvatarTarget TypeIk;
        public float VaultMatchTargetStart;
        public float VaultMatchTargetStop;

        public bool isActiveRootMotion;
        public bool RootMotion;

        public bool IsDistanceToAction(float value) { return InRange(checkDistance, distanceToAction, value); }
        public bool IsSpeedToAction(float value) { return InRange(checkSpeed, speedToAction, value); }
        public bool IsObjectThickness(float value) { return InRange(checkThickness, objectThickness, value); }
        public bool IsHeightToAction(float value) { return InRange(checkHeight, heightToAction, value); }

        private static bool InRange(bool check, Vector2 range, float value)
        {
            return !check || (value >= range.x && value <= range.y);
        }
    }
}
