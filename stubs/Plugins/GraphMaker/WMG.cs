// Stand-in for the Graph Maker asset (the result screen's line chart): it keeps the chart's settings, its
// series and their points. Nothing is drawn.
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>A list the chart reads its labels or points from.</summary>
public class WMG_List<T> : List<T>
{
    public void SetList(IEnumerable<T> values)
    {
        Clear();
        AddRange(values);
    }
}

public class WMG_Axis
{
    public enum labelTypes { ticks, groups, manual }

    public WMG_List<string> axisLabels = new WMG_List<string>();
    public int numDecimalsAxisLabels;
    public int AxisNumTicks;
    public int AxisTitleFontSize;
    public int AxisLabelSize;
    public labelTypes LabelType;
    public bool MaxAutoShrink;
    public float AxisMaxValue;
}

public class WMG_Series
{
    public enum comboTypes { line, bar }

    public bool UseXDistBetweenToSpace;
    public int pointPrefab;
    public comboTypes comboType;
    public Color pointColor;
    public float lineScale = 1f;
    public float pointWidthHeight;
    public string seriesName = string.Empty;
    public WMG_List<Vector2> pointValues = new WMG_List<Vector2>();
}

public class WMG_Axis_Graph : MonoBehaviour
{
    public enum graphTypes { line, bar_side, bar_stacked }

    [Flags]
    public enum ResizeProperties { None = 0, SeriesPointSize = 1, SeriesLineWidth = 2, AxesLabelSize = 4, AxesWidth = 8 }

    public graphTypes graphType;
    public WMG_Axis xAxis = new WMG_Axis();
    public WMG_Axis yAxis = new WMG_Axis();
    public GameObject graphBackground;
    public bool resizeEnabled;
    public ResizeProperties resizeProperties;
    /// <summary>The chart's series, in the order they were added.</summary>
    public List<WMG_Series> lineSeries = new List<WMG_Series>();

    public WMG_Series addSeries()
    {
        WMG_Series series = new WMG_Series();
        lineSeries.Add(series);
        return series;
    }

    /// <summary>Removes the last series, when there is one.</summary>
    public void deleteSeries()
    {
        if (lineSeries.Count > 0) lineSeries.RemoveAt(lineSeries.Count - 1);
    }

    public Vector2 getSpriteSize(GameObject obj)
    {
        return obj.GetComponent<RectTransform>().sizeDelta;
    }
}

public static class WMG_Anim
{
    /// <summary>Sizes the object to newSize (at once: nothing is animated here).</summary>
    public static void animSize(GameObject obj, float duration, Ease easeType, Vector2 newSize)
    {
        obj.GetComponent<RectTransform>().sizeDelta = newSize;
    }
}
