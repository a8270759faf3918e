/*
 * An empty component with no fields or methods; attaching it adds no behavior.
 */
using UnityEngine;

public class OfferwallDialog : MonoBehaviour {
}
