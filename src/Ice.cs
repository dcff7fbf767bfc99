/*
 * A Surface subclass that adds nothing to it.
 */
using UnityEngine;

public class Ice: Surface
{
}
