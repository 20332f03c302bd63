/*
 * Builds a path of "node"-tagged transforms from this object toward a target with a bounded
 * A*-style search. ExecuteAstar seeds candidates with each node in range and visible from 1.5
 * units above this object. For up to 20 rounds, SetLowestFNode picks the lowest-F candidate and
 * GetClosest expands its visible neighbours, until a picked node has a clear line to the target.
 * All costs are squared distances. Nodes come from a 50-entry pool reused on each call, and the
 * returned list is the path field itself, cleared by the next call.
 */
using UnityEngine;
using System.Collections.Generic;
public class Astar_algorithm : MonoBehaviour
{
    /// <summary>
    /// Compared as range*range against squared distances, so nodes must lie within 35 units.
    /// </summary>
    public float range = 35;
    Transform _target;
    GameObject[] nodes;
    public List<Node> closestNodes;

    public List<Node> closed;
    public List<Node> open;

    Node currentNode; //node with lowest F value in list now
    Node node1, node2;
    Node emptyNode;
    Transform _transform;
    public List<Transform> path;
    Transform player;
    public LayerMask lmask;
    Vector3 offset;
    int idx;
    /// <summary>
    /// The last valid pool index (49), and once idx passes it, new Node objects are allocated.
    /// </summary>
    int allocLength;
    Node[] allocNodet;
    int nodesNumb;

    void Awake()
    {
        closestNodes = new List<Node>();
        // Nodes are collected once, so a node tagged later is never considered.
        nodes = GameObject.FindGameObjectsWithTag("node");
        nodesNumb = nodes.Length;
        open = new List<Node>();
        _transform = transform;
        closed = new List<Node>();
        offset = new Vector3(0f, 1.5f, 0f);
        emptyNode = new Node();

        allocNodet = new Node[50]; //used as values instead of calling new Node()
        for (int i = 0; i < allocNodet.Length; i++)
        {
            allocNodet[i] = new Node();
        }
        allocLength = allocNodet.Length - 1;
    }


    public List<Transform> ExecuteAstar(Transform target)//get the path from current input position to the target
    {
        if (!target)
        {
            return null;
        }
        
        
        // Resetting idx lets this call overwrite pool entries from the previous search.
        idx = 0;
        open.Clear();
        closed.Clear();
        currentNode = emptyNode;
        path.Clear();
        closestNodes.Clear();

        //used to take nearest node
        for (int i = 0; i < nodesNumb; i++)
        {
            // Each seed gets G as its squared distance from this object, without the offset, and H
            // as its squared distance to the target.
            if (CalcDist(nodes[i].transform.position, _transform.position + offset) < range*range && !Physics.Linecast(nodes[i].transform.position, _transform.position + offset, lmask))
            {
                if (idx > allocLength)
                {
                    Node node = new Node(CalcDist(nodes[i].transform.position, _transform.position), CalcDist(nodes[i].transform.position, target.position), nodes[i].transform, null);
                    open.Add(node);
                    closestNodes.Add(node);
                }
                else
                {
                    allocNodet[idx].SetParams(CalcDist(nodes[i].transform.position, _transform.position), CalcDist(nodes[i].transform.position, target.position), nodes[i].transform, null);
                    open.Add(allocNodet[idx]);
                    closestNodes.Add(allocNodet[idx]);
                    idx++;
                }                
            }
        }
        // At most 20 expansions are made, and null is returned if no picked node can see the
        // target in that time.
        for (int k = 0; k < 20; k++)
        {
            SetLowestFNode(); //current node with lowest F value
            // emptyNode has no transform, which marks a round with nothing left to pick.
            if (currentNode._trans != null && !Physics.Linecast(currentNode._trans.position, target.position, lmask))
            {
                int i = 0;
                // Walks parent links back to the start, keeping at most 21 entries. Inserting at a
                // rising index appends, so the list runs goal to start until Reverse flips it.
                while (currentNode != null)
                {
                    path.Insert(i, currentNode._trans);
                    i++;
                    currentNode = currentNode.parentNode;
                    if (i > 20)
                        break;
                }
                path.Reverse();
                return path;
            }
            GetClosest(target);
        }
        return null;
    }

    /// <summary>
    /// Squared distance, so costs favour short hops: two hops of 3 give G = 18, while a single hop
    /// of 6 gives 36.
    /// </summary>
    float CalcDist(Vector3 a, Vector3 b)
    {
        return (a - b).sqrMagnitude;
    }


    /// <summary>
    /// Searches only closestNodes, the seeds or the last expansion's neighbours, not the whole open
    /// list. The pick moves to closed.
    /// </summary>
    void SetLowestFNode()//sets current node with lowest F value
    {
        float bestF = Mathf.Infinity;
        currentNode = emptyNode;
        int cnt = closestNodes.Count;
        for (int i = 0; i < cnt; i++)
        {
            if (closestNodes[i] != null && closestNodes[i].F < bestF)
            {
                currentNode = closestNodes[i];
                bestF = closestNodes[i].F;
            }
        }
        if (currentNode._trans != null)
        {
            closed.Add(currentNode);
            if (open.Contains(currentNode))
                open.Remove(currentNode);
        }
    }

    /// <summary>
    /// Rebuilds closestNodes from the neighbours of currentNode that are within range and in clear
    /// line of sight. It leaves the list empty when no node was picked.
    /// </summary>
    void GetClosest(Transform target)//gives us closest node to the input
    {
        closestNodes.Clear();
        if (currentNode._trans == null)
            return;
        for (int i = 0; i < nodesNumb; i++)
        {
            Transform trans = nodes[i].transform;
            
            if (CalcDist(trans.position, currentNode._trans.position) < range*range && !Physics.Linecast(trans.position, currentNode._trans.position, lmask))
            {
                // Nodes are told apart by their z coordinate alone, so a node level in z with the
                // current one is skipped.
                if (trans.position.z != currentNode._trans.position.z)
                {
                    // OpenContains also stores the matching open node in node1, which the branches
                    // below use.
                    bool wasInClosed = ClosedContains(i);
                    if (!OpenContains(i) && !wasInClosed)
                    {
                        if (idx > allocLength)
                        {
                            Node node = new Node(CalcDist(trans.position, currentNode._trans.position) + currentNode.G, CalcDist(trans.position, target.position), trans, currentNode);
                            open.Add(node);
                            closestNodes.Add(node);
                        }
                        else
                        {
                            allocNodet[idx].SetParams(CalcDist(trans.position, currentNode._trans.position) + currentNode.G, CalcDist(trans.position, target.position), trans, currentNode);
                            open.Add(allocNodet[idx]);
                            closestNodes.Add(allocNodet[idx]);
                            idx++;
                        }
                    }
                    else if (!wasInClosed && node1.G > currentNode.G + CalcDist(node1._trans.position, currentNode._trans.position))
                    {
                        open.Remove(node1);
                        node1.parentNode = currentNode;
                        node1.G = currentNode.G + CalcDist(node1._trans.position, currentNode._trans.position);
                        node1.F = node1.G + node1.H;
                        open.Add(node1);
                        closestNodes.Add(node1);
                    }
                    else if (!wasInClosed)
                    {
                        closestNodes.Add(node1);
                    }
                }
            }
        }
    }


    /// <summary>
    /// Matches on z alone and records the match in node1.
    /// </summary>
    bool OpenContains(int idx)
    {
        for (int i = 0; i < open.Count; i++)
        {
            if (nodes[idx].transform.position.z == open[i]._trans.position.z)
            {
                node1 = open[i];
                return true;
            }
        }
        return false;
    }

    bool ClosedContains(int idx)
    {
        for (int i = 0; i < closed.Count; i++)
        {
            if (nodes[idx].transform.position.z == closed[i]._trans.position.z)
            {
                return true;
            }
        }
        return false;
    }



    /// <summary>
    /// Looks up the node at this exact position in open and closed, storing the results in node1
    /// and node2.
    /// </summary>
    void Ota(int indx)
    {
        node1 = open.Find(x => x._trans.position == nodes[indx].transform.position);
        node2 = closed.Find(x => x._trans.position == nodes[indx].transform.position);
    }

    /// <summary>
    /// F must equal G + H. Both setters keep this, and GetClosest recomputes F after lowering G.
    /// </summary>
    public class Node //this is supposedly A* way of the nodes
    {
        public float F;  //F = G + H cost of node
        public float H; //heuristic cost
        public float G; //g going back to start

        public Transform _trans;
        public Node parentNode;
        public Node()
        {
        }

        public Node(float g, float h, Transform trans, Node _parent)
        {
            F = g + h;
            G = g;
            H = h;
            _trans = trans;
            parentNode = _parent;
        }

        public void SetParams(float g, float h, Transform trans, Node _parent)
        {
            F = g + h;
            G = g;
            H = h;
            _trans = trans;
            parentNode = _parent;
        }

    }

}
