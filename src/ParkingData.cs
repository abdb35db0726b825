/// <summary>The parking lot's state.</summary>
public class ParkingData
{
    public static ParkingData parkingData = new ParkingData();

    public int currentGrade;
}
