/*
 * Fire kinds told apart only by reference identity: the Normal and Generator instances carry no
 * data.
 */
using UnityEngine;

public class FireType
{
    public static readonly FireType Normal = new FireType();
    public static readonly FireType Generator = new FireType();
}
