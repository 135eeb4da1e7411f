/*
 * Lists the boost kinds, with None as the zero default meaning no boost.
 */
using System;
using UnityEngine;

[Serializable] 
public enum BoostType
{
	None,
	CoinMagnet,
	ShieldBarrier,
	Revive,
	StartDash,
	DoubleCoin,
}
