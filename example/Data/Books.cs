/*
 * Defines the book DTO and a book service whose list call ignores its request and always returns
 * the same three in-memory books, with TotalCount equal to the list size, 3.
 */
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.DependencyInjection;

namespace MudBlazorTheme.Example.Data;

public class BookDto : IEntityDto<Guid>
{
    public Guid Id { get; set; }

    public string Name { get; set; } = string.Empty;

    public DateTime PublishDate { get; set; }

    public decimal Price { get; set; }
}

public interface IBookAppService : ICrudAppService<BookDto, Guid>
{
}

/// <summary>
/// The example's book service, over a list held in memory.
/// </summary>
public class BookAppService : IBookAppService, ITransientDependency
{
    /// <summary>
    /// Static, so every transient instance of the service shares one list; the ids are new GUIDs
    /// each time the process starts.
    /// </summary>
    private static readonly List<BookDto> Books = new()
    {
        new() { Id = Guid.NewGuid(), Name = "Dế Mèn phiêu lưu ký", PublishDate = new DateTime(1941, 1, 1), Price = 85000 },
        new() { Id = Guid.NewGuid(), Name = "The Pragmatic Programmer", PublishDate = new DateTime(1999, 10, 20), Price = 450000 },
        new() { Id = Guid.NewGuid(), Name = "Clean Code", PublishDate = new DateTime(2008, 8, 1), Price = 390000 }
    };

    public Task<PagedResultDto<BookDto>> GetListAsync(PagedAndSortedResultRequestDto input)
    {
        // The list itself goes in as Items, and the stub PagedResultDto stores it as given.
        return Task.FromResult(new PagedResultDto<BookDto>(Books.Count, Books));
    }
}
