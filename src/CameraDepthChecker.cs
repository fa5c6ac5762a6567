/*
 * Sets the depths of a list of cameras each time the component is enabled, which fixes their draw
 * order against other cameras. m_checkType picks the base depth: either a per-scene constant, or
 * one above the highest depth among all other active cameras. Each listed camera then gets one
 * more than the one before it.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Script/Common/CameraDepthChecker")]
public class CameraDepthChecker : MonoBehaviour
{
    public List<Camera> m_cameraList;
    public CameraDepthCheckType m_checkType;

    void OnEnable()
    {
        if (m_cameraList == null)
        { Debug.LogError("m_cameraList has null."); return; }

        if (m_checkType == CameraDepthCheckType.CHECK_MAX_DEPTH)
            CheckMaxDepth();
        else
            CheckScene();
    }

    void CheckScene()
    {
        if (LobbySceneBase.IsCurrentScene(LobbyScene.HallOfFrame))
        {
            SetCameraDepth(3.0f);
        }
        else
        {
            // For example, three listed cameras outside HallOfFrame get depths 1.9, 2.9 and 3.9.
            SetCameraDepth(1.9f);
        }
    }

    // 他のカメラから最大のdepthを指定したいときはコレ。
    void CheckMaxDepth()
    {
        // The search starts at 0, so when other cameras are all negative the base is still 1.
        // Listed cameras are skipped so their own old depths don't raise the result.
        float maxDepth = 0;
        Camera[] camera = NGUITools.FindActive<Camera>();
        for (int index = 0; index < camera.Length; ++index)
        {
            if (m_cameraList.Contains(camera[index])) continue;
            maxDepth = Mathf.Max(maxDepth, camera[index].depth);
        }
        SetCameraDepth(maxDepth + 1);
    }

    void SetCameraDepth(float depth)
    {
        for (int index = 0; index < m_cameraList.Count; ++index)
        {
            m_cameraList[index].depth = depth;
            ++depth;
        }
    }
}
