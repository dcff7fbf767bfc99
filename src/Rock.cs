/*
 * Makes rock a Surface subtype with no extra behaviour.
 */
using UnityEngine;

public class Rock: Surface
{
}
