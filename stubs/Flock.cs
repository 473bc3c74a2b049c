// Stand-in for the flock scripts: the controller keeps the butterflies that join the flock; no flight is simulated.
using System.Collections.Generic;
using UnityEngine;

public class FlockController : MonoBehaviour
{
    public static FlockController Instance;
    public List<Butterfly> children = new List<Butterfly>();

    void Awake() => Instance = this;
    public void AddChild(Butterfly butterfly) => children.Add(butterfly);
}

public class FlockChild : MonoBehaviour { }
public class FlockWaypointTrigger : MonoBehaviour { }
