/*
 * Mouse-event component for MathMap targets, added to each map by RegionCalc.
 */
using UnityEngine;

public class MapMouseEvent : SelbeRio.Events.GenericMouseEvent<MathMap>
    {
      public MapMouseEvent() { }
    }
