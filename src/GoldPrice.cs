/*
 * A shared static table of eight float prices, indexed 0 to 7.
 */
using UnityEngine;
using XQPlugins;

public class GoldPrice
{
    public static float[] m_GoldPrice = new float[] { 4.99f, 4.99f, 4.99f, 4.99f, 4.99f, 15.99f, 1.99f, 1.0f};
}
