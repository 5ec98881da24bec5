/// <summary>
/// Tracks free-spin lights for one spin. The constructor snapshots the account's running light
/// total as the "before" count, and SetLightsCollectedFromThisSpin records this spin's lights.
/// CollectLights adds to the total on the shared LocalUserAccount and caps it at 5 (4 + 3 stores
/// 5). Because the total is shared, GetTotalLightsCollected reflects changes made through any
/// instance.
/// </summary>
public class FreeSpinResult
{
    private int mTotalLightsCollectedBeforeThisSpin;
    private int mLightsCollectedFromThisSpin;
    public int[][] freeSymbolPosition;

    public FreeSpinResult()
    {
        mTotalLightsCollectedBeforeThisSpin = LocalUserAccount.GetInstance().FreeSpinLightsCollected;
    }

    public int GetLightsCollectedFromThisSpin()
    {
        return mLightsCollectedFromThisSpin;
    }

    public void SetLightsCollectedFromThisSpin(int lightsCollected)
    {
        mLightsCollectedFromThisSpin = lightsCollected;
    }

    public int GetTotalLightsCollectedBeforeThisSpin()
    {
        return mTotalLightsCollectedBeforeThisSpin;
    }

    public int GetTotalLightsCollected()
    {
        return LocalUserAccount.GetInstance().FreeSpinLightsCollected;
    }

    public void CollectLights(int lightsCollected)
    {
        LocalUserAccount.GetInstance().FreeSpinLightsCollected += lightsCollected;
        if (LocalUserAccount.GetInstance().FreeSpinLightsCollected > 5)
        {
            LocalUserAccount.GetInstance().FreeSpinLightsCollected = 5;
        }
    }

    public void ResetTotalLightsCollected()
    {
        LocalUserAccount.GetInstance().FreeSpinLightsCollected = 0;
    }
}
