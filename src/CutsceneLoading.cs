/*
 * A MonoBehaviour with no members, so it adds no behaviour of its own.
 */
using UnityEngine;

public class CutsceneLoading : MonoBehaviour {
}
