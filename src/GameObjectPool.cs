/*
 * Reuses instances of one prefab: Get dequeues an inactive object, instantiating one when the
 * queue is empty, and ReturnToPool deactivates an object and queues it again. Instance points to
 * the pool whose Awake ran last.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameObjectPool : MonoBehaviour
{
    [SerializeField] private GameObject prefab;
    private Queue<GameObject> objects = new Queue<GameObject>();

    public static GameObjectPool Instance { get; private set; }
    private void Awake()
    {
        Instance = this;
    }
    public GameObject Get()
    {
        if (objects.Count == 0)
        {
            AddObjects(1);
        }
        // Objects come out inactive, so the caller activates them.
        return objects.Dequeue();
    }
    public void ReturnToPool(GameObject objectToReturn)
    {
        objectToReturn.SetActive(false);
        objects.Enqueue(objectToReturn);
        Debug.Log("apres enqueue: " + objects.Count);
    }
    private void AddObjects(int count)
    {
        for (int i = 0; i < count; i++)
        {
            GameObject obj = Instantiate(prefab);
            obj.SetActive(false);
            obj.GetComponent<IGameObjectPooled>().Pool = this;
            objects.Enqueue(obj);
        }
    }
}
