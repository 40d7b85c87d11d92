/*
 * Adds no behaviour of its own; it is an empty MonoBehaviour component.
 */
using UnityEngine;

public class CargoBehaviour : MonoBehaviour {
}
