/*
 * Specializes ObjectPool for JumpIndicator, adding no members of its own.
 */
using UnityEngine;


public class JumpIndicatorPool: ObjectPool<JumpIndicator>
{
}
