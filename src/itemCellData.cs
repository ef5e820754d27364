/// <summary>
/// 목록 한 칸의 표시 데이터 (트로피, 유물, 효과 목록이 함께 쓴다).
/// </summary>
public class itemCellData : IReuseCellData
{
	public int Index { get; set; }
	public string Id;
	public string imgName;
	public string name;
	public string level;
	public string[] cost;
	public string[] desc;
	public UIReuseGrid grid;
}
