/*
 * Launches rockets from the barrel tip and predicts their flight. SentRocket spawns the Rocket
 * prefab for a weapon index, over Photon or locally, and sets Tank.paused. The projection methods
 * simulate that prefab from the current power and facing, returning points relative to this
 * transform; the Hited variant stops at the first obstacle.
 */
using UnityEngine;
using System.Collections.Generic;

public class FireUpRocket : MonoBehaviour
{
    public float power = 0.0f;
    public void SentRocket(float power, int weaponindex, bool online, int index)
    {
        // The direction from the parent to this point is the barrel axis; the rocket spawns 0.5
        // units further out along it.
        Vector3 pos = transform.position - transform.parent.position;
        Tank.paused = true;
        GameObject go;
        if (online)
        {
            // Power and shooter index travel as instantiation data, so every client's copy
            // receives them.
            go = PhotonNetwork.Instantiate("Rocket" + weaponindex.ToString(), transform.position + pos.normalized * 0.5f, transform.rotation, 0, new object[] { power, index });
        }
        else
        {
            go = Instantiate(Resources.Load("Rocket" + weaponindex.ToString(), typeof(GameObject)), transform.position + pos.normalized * 0.5f, transform.rotation) as GameObject;
            go.GetComponent<Rocket>().index = index;
            // The local copy drops its PhotonView and is launched directly.
            Destroy(go.GetComponent<PhotonView>());
            go.GetComponent<Rocket>().SentRocket(power);
        }
        Tank.paused = true;
    }

    void OnDrawGizmos()
    {
        if (power == 0.0f || Tank.paused) return;
        List<Vector2> list = new List<Vector2>();
        list.AddRange(GetProjectionPointsHited());
        for (int i = 1; i < list.Count; i++)
            Gizmos.DrawRay(transform.position + (Vector3)list[i - 1], (Vector3)list[i] - (Vector3)list[i - 1]);
    }

    public List<Vector2> GetProjectionPoints()
    {
        GameObject go = (GameObject)Resources.Load("Rocket" + transform.parent.parent.GetComponent<Tank>().weaponindex.ToString(), typeof(GameObject));
        List<Vector2> list = new List<Vector2>();
        list.AddRange(Trajectory.GetTrajectory(go.GetComponent<Rigidbody2D>(), 200 * power * ((Vector2)transform.right), ForceMode2D.Force, go.GetComponent<Rocket>().windInfluance, 10f, false));
        return list;
    }
    public List<Vector2> GetProjectionPointsHited()
    {
        GameObject go = (GameObject)Resources.Load("Rocket" + transform.parent.parent.GetComponent<Tank>().weaponindex.ToString(), typeof(GameObject));
        List<Vector2> list = new List<Vector2>();
        list.AddRange(Trajectory.GetTrajectory(go.GetComponent<Rigidbody2D>(), 200 * power * ((Vector2)transform.right), ForceMode2D.Force, go.GetComponent<Rocket>().windInfluance, 10f, false));
        List<Vector2> newlist = new List<Vector2>();
        for (int i = 1; i < list.Count; i++)
        {
            RaycastHit2D rc = Physics2D.Raycast((Vector2)transform.position + list[i - 1], (list[i] - list[i - 1]).normalized, (list[i] - list[i - 1]).magnitude);
            // A zero hit point counts as no hit. The first segment that hits ends the path, and
            // the starting point is never included.
            if (rc.point == Vector2.zero)
                newlist.Add(list[i]);
            else
                break;

        }
        return newlist;
    }
}
