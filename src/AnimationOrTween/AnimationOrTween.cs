/*
 * Enums for playing an animation or tween, wrapped so missing XML-doc warnings (CS1591) are not
 * raised.
 */
#pragma warning disable 1591
using UnityEngine;

namespace AnimationOrTween
{
    public enum Direction { Reverse = -1, Toggle = 0, Forward = 1, }
    public enum EnableCondition { DoNothing = 0, EnableThenPlay = 1, IgnoreDisabledState = 1 << 1, }
    /// <summary>
    /// The -1 and 1 values match Direction's Reverse and Forward.
    /// </summary>
    public enum DisableCondition { DisableAfterReverse = -1, DoNotDisable = 0, DisableAfterForward = 1, }
}
#pragma warning restore 1591
