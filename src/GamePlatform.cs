/*
 * Holds one static, writable platform name string shared by all code.
 */
using UnityEngine;

public class GamePlatform : MonoBehaviour
{
    public static string app_platform = "Google";
}
