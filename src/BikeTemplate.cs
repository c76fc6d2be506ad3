/// <summary>
/// Carries only a bike id, fixed at construction.
/// </summary>
public class BikeTemplate
{
	public readonly string id;

	public BikeTemplate (string id)
	{
		this.id = id;
	}
}
