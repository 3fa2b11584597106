/*
 * Holds fixed sample data for the example's order pages: three customers, 23 generated orders, and
 * a search model with text, status, customer and date range.
 */
namespace MudBlazorTheme.Example.Data;

public enum OrderStatus
{
    /// <summary>
    /// All is 0, the default of OrderSearch.Status; generated orders never get it, since their
    /// status is i % 4 + 1, from 1 to 4.
    /// </summary>
    All,
    New,
    Pending,
    Completed,
    Cancelled
}

public record Customer(int Id, string Name);

public record Order(int Number, int CustomerId, string Customer, DateTime OrderDate, int Quantity, decimal Total, bool Paid, OrderStatus Status);

public class OrderSearch
{
    public string Text { get; set; } = string.Empty;

    public OrderStatus Status { get; set; }

    public int CustomerId { get; set; }

    public MudBlazor.DateRange? DateRange { get; set; }
}

/// <summary>
/// The example's orders, held in memory.
/// </summary>
public static class OrderData
{
    public static readonly List<Customer> Customers = new()
    {
        new(1, "Công ty Minh Phát"),
        new(2, "Hoa Sen Trading"),
        new(3, "Blue River Ltd")
    };

    /// <summary>
    /// Example for i = 1: number 1001, CustomerId 2 and Customers[1], whose id is also 2, quantity
    /// 2, total 1234567.5 / 7, unpaid, status 2 (Pending).
    /// </summary>
    public static readonly List<Order> Orders = Enumerable.Range(1, 23)
        .Select(i => new Order(
            1000 + i,
            i % 3 + 1,
            Customers[i % 3].Name,
            new DateTime(2026, 11, 1).AddDays(i),
            i % 5 + 1,
            1234567.5m * i / 7,
            i % 2 == 0,
            (OrderStatus)(i % 4 + 1)))
        .ToList();
}
