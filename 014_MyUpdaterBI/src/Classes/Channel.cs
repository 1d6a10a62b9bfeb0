/*
 * Holds a channel record whose name, code, rank and visibility are set by the constructor and can
 * be changed afterwards.
 */
namespace MyUpdater.BI.Classes;

public sealed class Channel
{
    public Channel(string name, string code, int rank, bool isVisible)
    {
        Name = name;
        Code = code;
        Rank = rank;
        IsVisible = isVisible;
    }
    
    public string Name { get; set; }
    public string Code { get; set; }
    public int Rank { get; set; }
    public bool IsVisible { get; set; }
}
