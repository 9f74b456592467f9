/*
 * Gives each instance a random GUID string when created, for use as a per-object key.
 */
using System;
using UnityEngine;

public class ObjectId : MonoBehaviour
{
    public string Id = Guid.NewGuid().ToString();
}
