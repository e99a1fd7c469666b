/*
 * Five enumeration values, numbered zero to four in declaration order.
 */
using UnityEngine;

public enum Developers {
	ObbeRix,
	Dradenor,
	PrisaTo,
	MelriRa,
	JalviRio
}
