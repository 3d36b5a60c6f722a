/*
 * Attribute that marks a serialized enum field, such as Transition.transition, as a set of flags.
 */
using UnityEngine;



public class EnumFlagsAttribute : PropertyAttribute

{

}
