/*
 * Converts world positions and scales relative to the first registered UIRoot, and applies extra
 * fixed factors only on WebGL.
 */
using System.Linq;
using UnityEngine;

public class UIRootPosition
{
    private static float mWebGLUIRootDefaultScale = 1.68f;
    private static float mWebGLGameObjectDefaultScale = 1.11f;

    public static float GetWolrdUIRootScale()
    {
        if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
            // UIRoot.list.First() throws if the list is empty. On WebGL a localScale.x of 1.68
            // yields 1.
            return UIRoot.list.First().transform.localScale.x / mWebGLUIRootDefaultScale;
        }

        return UIRoot.list.First().transform.localScale.x;
    }

    public static Vector2 GetWolrdUIRootPositionByGameObject(GameObject obj)
    {
        if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
            // On WebGL this works out to position * 1.11 * 1.68 / localScale.x, and the Vector2
            // result drops z.
            return obj.transform.position * mWebGLGameObjectDefaultScale / GetWolrdUIRootScale();
        }

        return obj.transform.position / UIRoot.list.First().transform.localScale.x;
    }

    public static Vector3 GetWolrdUIRootPositionByVector(Vector3 vector)
    {
        if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
            return vector * mWebGLGameObjectDefaultScale / GetWolrdUIRootScale();
        }

        return vector / UIRoot.list.First().transform.localScale.x;
    }

    public static float GetWolrdUIRootPosition(float vector)
    {
        if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
            // On WebGL the value is multiplied by 1.11 * 1.68, about 1.865; on other platforms it
            // is returned unchanged.
            return vector * mWebGLGameObjectDefaultScale * mWebGLUIRootDefaultScale;
        }

        return vector;
    }
}
