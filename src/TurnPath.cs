using UnityEngine;

/// <summary>
/// The waypoints are the child transforms in hierarchy order. They are collected once in Awake, so
/// children added later are not part of the path.
/// </summary>
public class TurnPath : MonoBehaviour
{
    //자식 오브젝트 3개를 만들고 그곳에 점의 좌표를 찍어준다.
    public Transform[] pointA;

    public bool isDebug = true;

    public float Radius = 2.0f;

    void Awake()
    {
        GetPathFunction();
    }

    public float Length
    {
        get
        {
            return pointA.Length;
        }
    }
    void GetPathFunction()
    {
        //0. 자식 오브젝트의 개수 확인
        int count = transform.childCount;
        pointA = new Transform[count];

        //1. 그 만큼 pointA에 Memory - Allocation을 해준다.
        //영역이 만들어진다
        //2. 그 영역에 자식 오브젝트을 한 개씩 찾아서 할당한다.
        for (int i = 0; i < count; i++)
        {
            pointA[i] = transform.GetChild(i);
        }
    }

    /// <summary>
    /// The index must be 0 to Length-1; anything else throws.
    /// </summary>
    public Vector3 GetPoint(int index)
    {
        return pointA[index].transform.position;
    }

    void OnDrawGizmos()
    {
        if (isDebug == false)
            return;

        for (int i = 0; i < pointA.Length; i++)
        {
            // Draws segments between neighbours only, with no closing segment.
            if (i + 1 < pointA.Length)
            {
                Debug.DrawLine(pointA[i].transform.position, pointA[i + 1].transform.position, Color.red);
            }
        }
    }
}
