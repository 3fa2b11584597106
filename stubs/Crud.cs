// Stand-ins for ABP's application DTOs and CRUD service contracts, and for its CRUD page base,
// whose real one is built on a paid component library (not served by any registry here).
using Microsoft.AspNetCore.Components;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;

namespace Volo.Abp.Application.Dtos
{
    public interface IEntityDto<TKey>
    {
        TKey Id { get; set; }
    }

    /// <summary>
    /// Has no fields, unlike ABP's class of this name, which carries Sorting, SkipCount and
    /// MaxResultCount.
    /// </summary>
    public class PagedAndSortedResultRequestDto
    {
    }

    public class PagedResultDto<T>
    {
        public PagedResultDto(long totalCount, IReadOnlyList<T> items)
        {
            TotalCount = totalCount;
            Items = items;
        }

        public long TotalCount { get; }

        public IReadOnlyList<T> Items { get; }
    }
}

namespace Volo.Abp.Application.Services
{
    public interface ICrudAppService<TEntityDto, in TKey>
        : ICrudAppService<TEntityDto, TKey, PagedAndSortedResultRequestDto>
    {
    }

    public interface ICrudAppService<TEntityDto, in TKey, in TGetListInput>
        : ICrudAppService<TEntityDto, TKey, TGetListInput, TEntityDto>
    {
    }

    public interface ICrudAppService<TEntityDto, in TKey, in TGetListInput, in TCreateInput>
        : ICrudAppService<TEntityDto, TKey, TGetListInput, TCreateInput, TCreateInput>
    {
    }

    public interface ICrudAppService<TEntityDto, in TKey, in TGetListInput, in TCreateInput, in TUpdateInput>
        : ICrudAppService<TEntityDto, TEntityDto, TKey, TGetListInput, TCreateInput, TUpdateInput>
    {
    }

    /// <summary>
    /// Declares only GetListAsync, unlike ABP's contract, which also declares GetAsync,
    /// CreateAsync, UpdateAsync and DeleteAsync.
    /// </summary>
    public interface ICrudAppService<TGetOutputDto, TGetListOutputDto, in TKey, in TGetListInput, in TCreateInput, in TUpdateInput>
    {
        Task<PagedResultDto<TGetListOutputDto>> GetListAsync(TGetListInput input);
    }
}

namespace Volo.Abp.BlazoriseUI
{
    public abstract class AbpCrudPageBase<TAppService, TGetOutputDto, TGetListOutputDto, TKey, TGetListInput, TCreateInput, TUpdateInput, TListViewModel, TCreateViewModel, TUpdateViewModel>
        : ComponentBase
        where TAppService : ICrudAppService<TGetOutputDto, TGetListOutputDto, TKey, TGetListInput, TCreateInput, TUpdateInput>
        where TGetOutputDto : IEntityDto<TKey>
        where TGetListOutputDto : IEntityDto<TKey>
        where TGetListInput : new()
        where TCreateInput : class
        where TUpdateInput : class
        where TListViewModel : IEntityDto<TKey>
        where TCreateViewModel : class, new()
        where TUpdateViewModel : class, new()
    {
        [Inject]
        protected TAppService AppService { get; set; } = default!;

        protected TGetListInput GetListInput { get; set; } = new();

        protected IReadOnlyList<TGetListOutputDto> Entities { get; set; } = Array.Empty<TGetListOutputDto>();

        protected override async Task OnInitializedAsync()
        {
            Entities = (await AppService.GetListAsync(GetListInput)).Items;
        }
    }
}
