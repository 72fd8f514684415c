// Stand-in for the splineMove script of the Simple Waypoint System package, which no registry
// serves: walks its object from waypoint to waypoint at its speed.
using UnityEngine;

namespace SWS
{
    public class splineMove : MonoBehaviour
    {
        public Transform[] waypoints;
        public float speed = 1;
        int next;
        bool moving;

        public void StartMove()
        {
            moving = true;
        }

        public void Stop()
        {
            moving = false;
        }

        void Update()
        {
            if (!moving || next >= waypoints.Length)
            {
                return;
            }
            Vector3 d = waypoints[next].position - transform.position;
            float step = speed * Time.deltaTime, distance = Vector3.Distance(d, new Vector3());
            transform.position = distance <= step ? waypoints[next++].position : transform.position + d * (step / distance);
        }
    }
}
