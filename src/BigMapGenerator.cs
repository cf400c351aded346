/*
 * Keeps screen-space markers over world checkpoints on a map panel. StartGenerateLevel pairs every
 * active checkpoint from ModelManager with a marker taken from the panel's pool.
 * AddCheckPointTranform and RemoveCheckPointTranform add or return single pairs. MapUpdate
 * projects each checkpoint through the main camera and shows its marker only while the point is in
 * front of the camera and inside the viewport.
 */
using System.Collections.Generic;
using UnityEngine;

public class BigMapGenerator : MonoBehaviour
{
    public MapPanelInfo mapPanelInfo;

    /// <summary>
    /// Each entry pairs a world transform with its pooled UI marker; MapUpdate walks this list in
    /// order.
    /// </summary>
    private readonly List<MapGenerator> checkPoints = new List<MapGenerator>();

    public void StartGenerateLevel()
    {
        checkPoints.Clear();

        // activeCheckPoints() is called again on every pass, once for the bound and once for the
        // element.
        for(int i = 0; i < ModelManager.instance.activeCheckPoints().Count; i++)
        {
            MapGenerator map = new MapGenerator()
            {
                globalPoint = ModelManager.instance.activeCheckPoints()[i],
                localPoint = LocalCheckPoint()
            };

            checkPoints.Add(map);
        }
    }

    public void RemoveCheckPointTranform(Transform trans)
    {
        for(int i = 0; i < checkPoints.Count; i++)
        {
            // Matches by reference and removes only the first match; an unknown transform leaves
            // the list unchanged.
            if(checkPoints[i].globalPoint == trans)
            {
                mapPanelInfo.mapPool.DestroyBar(checkPoints[i].localPoint.gameObject);

                checkPoints.RemoveAt(i);

                return;
            }
        }
    }

    public void AddCheckPointTranform(Transform trans)
    {
        MapGenerator map = new MapGenerator();
        map.globalPoint = trans;
        map.localPoint = LocalCheckPoint();

        checkPoints.Add(map);
    }

    private RectTransform LocalCheckPoint()
    {
        GameObject local = mapPanelInfo.mapPool.GetPoolElement(mapPanelInfo.targetPointPrefab, 0);
        // Every marker taken from the pool is set back to unit scale.
        local.transform.localScale = Vector3.one;

        return local.GetComponent<RectTransform>();
    }

    public void MapUpdate()
    {
        for(int i = 0; i < checkPoints.Count; i++)
        {
            // Both projections target a point 3 units above the checkpoint, so the marker sits
            // over it.
            Vector3 viewportCheckPoint = Camera.main.WorldToViewportPoint(checkPoints[i].globalPoint.position + Vector3.up * 3f);

            // z is the depth in front of the camera; a point behind it can still land inside the 0
            // to 1 range, so it is hidden here.
            if (viewportCheckPoint.z > 0)
            {
                // Viewport coordinates run from 0 to 1 across the screen: (0.5, 0.5, 10) shows the
                // marker at screen centre and (1.2, 0.5, 10) hides it.
                if ((viewportCheckPoint.x > 0 && viewportCheckPoint.x < 1 || viewportCheckPoint.x > 0 && viewportCheckPoint.x < 1) && (viewportCheckPoint.y > 0 && viewportCheckPoint.y < 1))
                {
                    checkPoints[i].localPoint.gameObject.SetActive(true);

                    Vector2 positionCheckPoint = RectTransformUtility.WorldToScreenPoint(Camera.main, checkPoints[i].globalPoint.position + Vector3.up * 3f);

                    checkPoints[i].localPoint.gameObject.GetComponent<RectTransform>().position = positionCheckPoint;
                }
                else
                {
                    checkPoints[i].localPoint.gameObject.SetActive(false);
                }
            }
            else
            {
                checkPoints[i].localPoint.gameObject.SetActive(false);
            }
        }
    }
}

[System.Serializable]
public class MapPanelInfo
{
    public GameObject map;
    public MapPool mapPool;
    public GameObject targetPointPrefab;
}

[System.Serializable]
public class MapGenerator
{
    public Transform globalPoint;
    public RectTransform localPoint;
}
