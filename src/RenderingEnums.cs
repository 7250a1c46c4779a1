/// <summary>
/// Rendering option enums; WaterQuality runs from Low 0 up to High 2.
/// </summary>
public enum IMGFormat {
	Tga = 0,
	Jpg = 1,
}

public enum LightShaftsShadowmapMode {
	Dynamic = 0,
	Static = 1,
}

public enum MeshShapeType {
	Fill = 0,
	Tube = 1,
	Box = 2,
	Ribbon = 3,
}

public enum WaterQuality {
	High = 2,
	Medium = 1,
	Low = 0,
}
