/// <summary>
/// 재사용 스크롤 그리드의 한 칸에 들어가는 데이터.
/// </summary>
public interface IReuseCellData
{
	int Index { get; }
}
