public enum GameType
{
    SinglePlay,
    Education
}

public enum GameDifficultly
{
    Easy,
    Medium,
    Hard
}

/// <summary>
/// In the order of DrugController.drugs; infections use the same numbers 0 to 3.
/// </summary>
public enum DrugType
{
    Red,
    Green,
    Blue,
    Yellow
}

public enum CityTipe
{
    City,
    Base,
    Fabric,
    Dead
}
