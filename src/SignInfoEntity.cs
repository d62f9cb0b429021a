/// <summary>
/// Sign-in state returned by QuerySignToday and SignToday: whether today is signed, plus the streak
/// length.
/// </summary>
public class SignInfoEntity
{
    public bool isSignDay;
    public int serialDay;
}
