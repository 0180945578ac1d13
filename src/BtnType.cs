/*
 * Names four button kinds: move, act, attack and stay.
 */
using UnityEngine;

public enum BtnType {
		Move,
		Act,
		Attack,
		Stay
}
