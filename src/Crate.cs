/*
 * Declares a plain Interactable with no behavior beyond its base.
 */
using UnityEngine;

public class Crate : Interactable  {
}
