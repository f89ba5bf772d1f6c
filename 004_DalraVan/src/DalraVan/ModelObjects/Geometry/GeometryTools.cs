/*
 * Turns an ordered point sequence into a chain of line segments, each starting where the previous
 * one ended, and can close it back to its first point.
 */
using DalraVan.Constants;
using DalraVan.CsMath;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalraVan.ModelObjects.Geometry
{
    public static class GeometryTools
    {
        public static List<Line> LineChainFromPoints(IEnumerable<Point3D> points, bool close = true)
        {
            List<Line> lChain = new List<Line>();
            if (points.Count() >= 2)
            {
                Line firstLine = new Line(points.First(), points.ElementAt(1));
                lChain.Add(firstLine);
                foreach (var item in points.Skip(2))
                {
                    firstLine = new Line(firstLine.EndNode.Value, item);
                    lChain.Add(firstLine);
                }
            }
            // E.g. points A, B, C give AB, BC and, when closing, CA; fewer than two points give an
            // empty list.
            if (close && lChain.Count > 0)
                lChain.Add(new Line(lChain.Last().EndNode.Value, lChain.First().StartNode.Value));
            return lChain;
        }
    }
}
