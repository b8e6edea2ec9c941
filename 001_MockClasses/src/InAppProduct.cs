/// <summary>
/// Plain data holder for a product with four mutable strings (id, title, price and description),
/// set either by the constructor or through the setters.
/// </summary>
public class InAppProduct
{
    public InAppProduct() {}

    public InAppProduct(string id, string title, string price, string description)
    {
        Id = id;
        Title = title;
        Price = price;
        Description = description;
    }
        
    public string Id { get; set;}
    public string Title { get; set;}
    public string Price { get; set;}
    public string Description { get; set;}
}
