/*
 * An InteractableWithJoint that adds no behaviour of its own.
 */
using UnityEngine;

public class Pillar : InteractableWithJoint 
{

}
