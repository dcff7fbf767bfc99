/*
 * Specializes ObjectPool for Flower, adding no members of its own.
 */
using UnityEngine;


public class FlowerPool: ObjectPool<Flower>
{

}
