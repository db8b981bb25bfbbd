/*
 * Holds three ordered sets of scene points, treats each set as a closed polygon, and answers
 * whether a world position lies inside one of them. Reset fills the arrays in the editor by tag
 * and numbered name, and Awake publishes the component as the static instance. Every static member
 * reads the points through that instance, so a MovePath must have awoken before any of them is
 * called. Only the x and y of each position are used.
 */
using UnityEngine;

public class MovePath : MonoBehaviour
{
    public static MovePath instance;
    public Transform[] m_SheepMovePoints;
    public Transform[] m_EMDecorativeRange;
    public Transform[] m_SolSheepMovePoints;
    public bool m_ShowPath = true;
    public bool m_Loop = true;
    /// <summary>
    /// Unity calls this when the component is added or reset in the editor. The tag count sets each
    /// array's size, but the slots are filled by name, from "SheepMovePoint (1)" up to the count,
    /// so array order follows the number in the name. A name that is absent makes Find return null,
    /// and the .transform access then throws.
    /// </summary>
    private void Reset()
    {
        this.m_SheepMovePoints = new Transform[GameObject.FindGameObjectsWithTag("SheepMovePoint").Length];
        this.m_EMDecorativeRange = new Transform[GameObject.FindGameObjectsWithTag("EMDecorativeRange").Length];
        this.m_SolSheepMovePoints = new Transform[GameObject.FindGameObjectsWithTag("SolSheepMovePoint").Length];
        for (int i = 0; i < this.m_SheepMovePoints.Length; i++)
        {
            this.m_SheepMovePoints[i] = GameObject.Find("SheepMovePoint (" + (i + 1) + ")").transform;
        }
        for (int j = 0; j < this.m_EMDecorativeRange.Length; j++)
        {
            this.m_EMDecorativeRange[j] = GameObject.Find("EmDecorativeRange (" + (j + 1) + ")").transform;
        }
        for (int k = 0; k < this.m_SolSheepMovePoints.Length; k++)
        {
            this.m_SolSheepMovePoints[k] = GameObject.Find("SolSheepMovePoint (" + (k + 1) + ")").transform;
        }
    }
    private void Awake()
    {
        MovePath.instance = this;
    }
    
    public static int SheepMoveLength
    {
        get
        {
            return MovePath.instance.m_SheepMovePoints.Length;
        }
    }

    /// <summary>
    /// An index equal to the count returns the last point; with 5 points, index 5 returns point 4,
    /// while 6 or a negative index throws.
    /// </summary>
    public static Vector3 GetSheepMovePoint(int i_index)
    {
        if (i_index == SheepMoveLength)
        {
            return MovePath.instance.m_SheepMovePoints[SheepMoveLength-1].position;
        }
        return MovePath.instance.m_SheepMovePoints[i_index].position;
    }

    /// <summary>
    /// Ray casting: a horizontal ray going left from the point flips _inside at each edge it
    /// crosses. _prev trails i, so the first edge joins the last point to point 0 and closes the
    /// polygon. The strict less-than against the greater-or-equal test counts a vertex lying
    /// exactly at the point's height only once. Returns false with no points.
    /// </summary>
    public static bool IsSPPosInPolygon(Vector3 i_Pos)
    {
        bool _inside = false;
        int _prev = MovePath.SheepMoveLength - 1;
        for (int i = 0; i < MovePath.SheepMoveLength; i++)
        {
            if ((MovePath.instance.m_SheepMovePoints[i].position.y < i_Pos.y && MovePath.instance.m_SheepMovePoints[_prev].position.y >= i_Pos.y) || (MovePath.instance.m_SheepMovePoints[_prev].position.y < i_Pos.y && MovePath.instance.m_SheepMovePoints[i].position.y >= i_Pos.y))
            {
                // Skips edges that lie wholly to the right of the point before doing the division.
                if (MovePath.instance.m_SheepMovePoints[i].position.x <= i_Pos.x || MovePath.instance.m_SheepMovePoints[_prev].position.x <= i_Pos.x)
                {
                    // The two height tests above guarantee that the edge's ends differ in y, so
                    // the division is never by zero; the expression gives the x where the edge
                    // meets the point's height. Example: edge from (0,0) to (0,10) and point (5,5)
                    // gives 0 + (5/10) * 0 = 0, which is left of 5, so the state flips.
                    if (MovePath.instance.m_SheepMovePoints[i].position.x + (i_Pos.y - MovePath.instance.m_SheepMovePoints[i].position.y) / (MovePath.instance.m_SheepMovePoints[_prev].position.y - MovePath.instance.m_SheepMovePoints[i].position.y) * (MovePath.instance.m_SheepMovePoints[_prev].position.x - MovePath.instance.m_SheepMovePoints[i].position.x) < i_Pos.x)
                    {
                        _inside = !_inside;
                    }
                }
            }
            _prev = i;
        }

        return _inside;
    }
    //使用射線交點演算法判定點是否存在於這個多角形內
    public static int EMDecorativeRange
    {
        get
        {
            return MovePath.instance.m_EMDecorativeRange.Length;
        }
    }

    /// <summary>
    /// Uses the same clamp as GetSheepMovePoint, so the count itself maps to the last point.
    /// </summary>
    public static Vector3 GetEMDecorativeRangePoint(int i_index)
    {
        if (i_index == EMDecorativeRange)
        {
            return MovePath.instance.m_EMDecorativeRange[EMDecorativeRange - 1].position;
        }
        return MovePath.instance.m_EMDecorativeRange[i_index].position;
    }
    /// <summary>
    /// Runs the same ray-casting test as IsSPPosInPolygon over the decorative range points.
    /// </summary>
    public static bool IsEMPosInPolygon(Vector3 i_Pos)
    {
        bool _inside = false;
        int _prev = MovePath.EMDecorativeRange - 1;
        for (int i = 0; i < MovePath.EMDecorativeRange; i++)
        {
            if ((MovePath.instance.m_EMDecorativeRange[i].position.y < i_Pos.y && MovePath.instance.m_EMDecorativeRange[_prev].position.y >= i_Pos.y) || (MovePath.instance.m_EMDecorativeRange[_prev].position.y < i_Pos.y && MovePath.instance.m_EMDecorativeRange[i].position.y >= i_Pos.y))
            {
                if (MovePath.instance.m_EMDecorativeRange[i].position.x <= i_Pos.x || MovePath.instance.m_EMDecorativeRange[_prev].position.x <= i_Pos.x)
                {
                    if (MovePath.instance.m_EMDecorativeRange[i].position.x + (i_Pos.y - MovePath.instance.m_EMDecorativeRange[i].position.y) / (MovePath.instance.m_EMDecorativeRange[_prev].position.y - MovePath.instance.m_EMDecorativeRange[i].position.y) * (MovePath.instance.m_EMDecorativeRange[_prev].position.x - MovePath.instance.m_EMDecorativeRange[i].position.x) < i_Pos.x)
                    {
                        _inside = !_inside;
                    }
                }
            }
            _prev = i;
        }
        return _inside;
    }
    public static int SolSheepMoveLength
    {
        get
        {
            return MovePath.instance.m_SolSheepMovePoints.Length;
        }
    }
    /// <summary>
    /// Runs the same ray-casting test over the Sol points.
    /// </summary>
    public static bool IsSolPosInPolygon(Vector3 i_Pos)
    {
        bool _inside = false;
        int _prev = MovePath.SolSheepMoveLength - 1;
        for (int i = 0;i < MovePath.SolSheepMoveLength; i++)
        {
            if ((MovePath.instance.m_SolSheepMovePoints[i].position.y < i_Pos.y && MovePath.instance.m_SolSheepMovePoints[_prev].position.y >= i_Pos.y)
                || (MovePath.instance.m_SolSheepMovePoints[_prev].position.y < i_Pos.y && MovePath.instance.m_SolSheepMovePoints[i].position.y >= i_Pos.y))
            {
                if (MovePath.instance.m_SolSheepMovePoints[i].position.x <= i_Pos.x || MovePath.instance.m_SolSheepMovePoints[_prev].position.x <= i_Pos.x)
                {
                    if (MovePath.instance.m_SolSheepMovePoints[i].position.x + (i_Pos.y - MovePath.instance.m_SolSheepMovePoints[i].position.y) / (MovePath.instance.m_SolSheepMovePoints[_prev].position.y - MovePath.instance.m_SolSheepMovePoints[i].position.y) * (MovePath.instance.m_SolSheepMovePoints[_prev].position.x - MovePath.instance.m_SolSheepMovePoints[i].position.x) < i_Pos.x)
                    {
                        _inside = !_inside;
                    }
                }
            }
            _prev = i;
        }
        return _inside;
    }
    private void OnDrawGizmos()
    {
    }
}
