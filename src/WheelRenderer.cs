/*
 * Draws a wheel as a fan of triangles from the centre to the edge of the rect's ellipse, coloured
 * in alternating light and dark slices with one slice per logo. ReloadLogos marks the mesh for
 * rebuild and repositions the logo images through the WheelLogos component on the same object.
 * JobQueue is a locked list of callbacks that executeJobs runs and empties in one pass.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Linq;

public class WheelRenderer : Graphic {
    public List<Sprite> logos;
    public Color lightColor, darkColor;

    /// <summary>
    /// Number of fan segments; each adds three vertices of its own, with none shared.
    /// </summary>
    public int triangles = 50;
	public void ReloadLogos()
    {
        SetVerticesDirty();
        // Needs a WheelLogos on the same GameObject.
        GetComponent<WheelLogos>().setup(logos);
    }

    protected override void OnPopulateMesh(VertexHelper helper)
    {
        helper.Clear();
        
        var width = rectTransform.rect.width;
        var height = rectTransform.rect.height; 

        // The run length, rounded, is only logged. For example, 50 triangles and 4 logos give 12.
        var trianglesPerLogo = Mathf.RoundToInt((float)triangles / logos.Count);


        Debug.Log(logos.Count + " logos = " + trianglesPerLogo + " tris");

        // Each segment spans 360 / triangles degrees, so 50 gives 7.2 degrees, and the last one
        // closes at 360.
        for (int i = 0; i < triangles; i++)
        {
            float angle1 = Mathf.Deg2Rad * (i * (360f / triangles));
            float angle2 = Mathf.Deg2Rad * ((i + 1) * (360f / triangles));
            Vector2 pos1 = new Vector2(Mathf.Cos(angle1) * width / 2, Mathf.Sin(angle1) * height / 2);
            Vector2 pos2 = new Vector2(Mathf.Cos(angle2) * width / 2, Mathf.Sin(angle2) * height / 2);

            // Integer division gives the logo slice the triangle starts in: even slices are light
            // and odd slices are dark.
            var color = i * logos.Count / triangles % 2 == 0 ? lightColor : darkColor;
            helper.AddVert(pos1, color,Vector2.zero);
            helper.AddVert(pos2, color,Vector2.zero);
            helper.AddVert(Vector2.zero, color,Vector2.zero);
            // Each triangle adds three fresh vertices, so its indices are i * 3 to i * 3 + 2.
            helper.AddTriangle(i * 3, i * 3 + 1, i * 3 + 2);
            
        }
    }
}

/// <summary>
/// Collects callbacks under a lock. executeJobs copies and empties the list, then runs each job
/// with argument 0 while still holding the lock. A job that calls scheduleJob on the same thread
/// re-enters the lock and adds a job that waits for the next executeJobs.
/// </summary>
public class JobQueue
{
    private object lockHandle = new object();
    private List<Action<int>> jobs = new List<Action<int>>();


    public void scheduleJob(Action<int> job)
    {
        lock (lockHandle) {
            jobs.Add(job);
        }
    }

    public void executeJobs()
    {
        lock (lockHandle) {
            if (jobs.Count > 0) {
                var jobsToRun = jobs.ToList();
                jobs.RemoveAll(x => true);

                foreach (var job in jobsToRun) {
                    job(0);
                }
            }
        }
    }
}
