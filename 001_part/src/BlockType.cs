/*
 * Chooses whether a node builds only its first child type or all of them.
 */
using UnityEngine;


public enum BlockType
{
    Type_OR,
    Type_AND,
}
