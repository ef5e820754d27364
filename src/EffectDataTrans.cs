namespace StrChangeData
{
	/// <summary>
	/// DATA_EFFECT의 텍스트를 enum으로 바꾼다 (EffectTool의 같은 이름 함수와 같은 규칙).
	/// </summary>
	public class EffectDataTrans
	{
		public MOVE_TYPE MoveTypeEnumToStr(string enumStr)
		{
			switch (enumStr)
			{
			case "CURVE":
				return MOVE_TYPE.CURVE;
			case "RADIAL":
				return MOVE_TYPE.RADIAL;
			case "NONE":
				return MOVE_TYPE.NONE;
			}
			// "STRAIT" and unknown text.
			return MOVE_TYPE.STRAIT;
		}

		public VELOCITY_TYPE VelocutyTypeEnumToStr(string enumStr)
		{
			switch (enumStr)
			{
			case "ACCELERATION_TYPE":
				return VELOCITY_TYPE.ACCELERATION_TYPE;
			case "NONE":
				return VELOCITY_TYPE.NONE;
			}
			// "UNIFORM_TYPE" and unknown text.
			return VELOCITY_TYPE.UNIFORM_TYPE;
		}
	}
}
