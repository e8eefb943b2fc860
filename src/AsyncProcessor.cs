using UnityEngine;

/// <summary>
/// Helper class to run Coroutine
/// </summary>
public class AsyncProcessor : MonoBehaviour
{
}
