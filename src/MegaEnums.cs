/// <summary>
/// Option enums for axes, easing curves, follow and walk modes, frame methods, handle types, hose
/// shapes and smoothing, loft settings, planar mapping, repeat modes, rope solvers and types, and
/// shape easing.
/// </summary>
public enum MegaAxis {
	X = 0,
	Y = 1,
	Z = 2,
}

public enum MegaEaseType {
	/// <summary>
	/// bounce and spring are lowercase, unlike the other names; Enum.Parse is case-sensitive by
	/// default, so "Bounce" would not match.
	/// </summary>
	bounce = 0,
	InSine = 1,
	InOutSine = 2,
	InOutExpo = 3,
	InOutCirc = 4,
	InQuad = 5,
	OutQuad = 6,
	InOutQuad = 7,
	InOutCubic = 8,
	InOutQuart = 9,
	InQuint = 10,
	OutQuint = 11,
	InOutQuint = 12,
	InBack = 13,
	OutBack = 14,
	InOutBack = 15,
	spring = 16,
	Clerp = 17,
	Lerp = 18,
	Nice = 19,
}

public enum MegaFollowMode {
	Alpha = 0,
	Distance = 1,
}

public enum MegaFrameMethod {
	Old = 0,
	New = 1,
}

public enum MegaHandleType {
	Position = 0,
	Free = 1,
}

public enum MegaHoseSmooth {
	SMOOTHALL = 0,
	SMOOTHNONE = 1,
	SMOOTHSIDES = 2,
	SMOOTHSEGS = 3,
}

public enum MegaHoseType {
	Round = 0,
	Rectangle = 1,
	DSection = 2,
}

/// <summary>
/// Only this enum carries System.Serializable; Unity serializes enum fields with or without it.
/// </summary>
[System.Serializable]
public enum MegaLoftColMode {
	Loft = 0,
	Path = 1,
}

public enum MegaLoftEaseType {
	Sine = 0,
	Expo = 1,
	Circ = 2,
	Quad = 3,
	Cubic = 4,
	Quart = 5,
	Quint = 6,
	Back = 7,
	Square = 8,
	Lerp = 9,
}

public enum MegaLoftRuleType {
	Start = 0,
	End = 1,
	Filler = 2,
	Regular = 3,
	Placed = 4,
}

public enum MegaLoftType {
	Simple = 0,
	Complex = 1,
	Clone = 2,
	CloneRules = 3,
	CloneSimple = 4,
	CloneSpline = 5,
	CloneSplineRules = 6,
	CloneSplineSimple = 7,
	Scatter = 8,
	ScatterSimple = 9,
	ScatterSpline = 10,
	MultiMaterial = 11,
	MultiMaterialComplex = 12,
}

public enum MegaLoftUVOrigin {
	SplineStart = 0,
	LoftStart = 1,
}

public enum MegaPlanarMode {
	Normal = 0,
	Local = 1,
	World = 2,
}

public enum MegaRepeatMode {
	Loop = 0,
	Clamp = 1,
	PingPong = 2,
	None = 3,
}

public enum MegaRopeSolverType {
	Euler = 0,
	Verlet = 1,
}

public enum MegaRopeType {
	Rope = 0,
	Chain = 1,
	Hose = 2,
	Object = 3,
}

public enum MegaShapeEase {
	Linear = 0,
	Sine = 1,
}

/// <summary>
/// Same members and values as MegaFollowMode, but a separate type, so converting between the two
/// needs a cast.
/// </summary>
public enum MegaWalkMode {
	Alpha = 0,
	Distance = 1,
}
