/// <summary>
/// UI 루트. 코인 금액 글자 같은 떠다니는 UI 의 부모가 된다.
/// </summary>
public class UIManager : MonoSingleton<UIManager>
{
}
