/*
 * Empty MonoBehaviour component with no fields or methods.
 */
using UnityEngine;
using QuadaTix.Framework;
public class MapEditor : MonoBehaviour
{

}
