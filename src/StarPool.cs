/*
 * Specializes ObjectPool for Star, adding no members of its own.
 */
using UnityEngine;

public class StarPool: ObjectPool<Star>
{

}
