/// <summary>
/// Holds guide flags: EndGuide clears running and closes the UINpcTalking panel, CheckGuide always
/// returns false, and guideBattle stays None, so only IsOnGuide(None) returns true.
/// </summary>
public class GuideDataProxy
{
    public bool isGuide = false;
    public bool running = false;
    private GuideBattle guideBattle = GuideBattle.None;

    public GuideDataProxy() { }

    public void SetGuide(GuideBattle guideStep)
    {
    }

    public void EndGuide()
    {
        running = false;

        UIPanelManager.Instance.CloseUI("UINpcTalking");
    }

    public bool CheckGuide()
    {
        return false;
    }

    public bool IsOnGuide(GuideBattle step)
    {
        return guideBattle == step;
    }
}
