/*
 * Provides a chain of generic CRUD page base classes, each of which fills in the type arguments it
 * omits and passes them to the next, until the last one inherits AbpCrudPageBase. A page can name
 * just a service, a DTO and a key, or spell out every input, output and form type.
 */
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.BlazoriseUI;


namespace Volo.Abp.AspNetCore.Components.Web.MudBlazorTheme.Components;

/// <summary>
/// Uses PagedAndSortedResultRequestDto as the list input. TEntityDto must have class and new()
/// constraints because it becomes the create input and, further down, the create form.
/// </summary>
public abstract class MudCrudPageBase<TAppService, TEntityDto, TKey>
    : MudCrudPageBase<TAppService, TEntityDto, TKey, PagedAndSortedResultRequestDto>
    where TAppService : ICrudAppService<TEntityDto, TKey>
    where TEntityDto : class, IEntityDto<TKey>, new()
{

}

/// <summary>
/// Uses the entity DTO as the create input.
/// </summary>
public abstract class MudCrudPageBase<TAppService, TEntityDto, TKey, TGetListInput>
    : MudCrudPageBase<TAppService, TEntityDto, TKey, TGetListInput, TEntityDto>
    where TAppService : ICrudAppService<TEntityDto, TKey, TGetListInput>
    where TEntityDto : class, IEntityDto<TKey>, new()
    where TGetListInput : new()
{
}

/// <summary>
/// Uses the create input type for updates as well.
/// </summary>
public abstract class MudCrudPageBase<TAppService, TEntityDto, TKey, TGetListInput, TCreateInput>
    : MudCrudPageBase<TAppService, TEntityDto, TKey, TGetListInput, TCreateInput, TCreateInput>
    where TAppService : ICrudAppService<TEntityDto, TKey, TGetListInput, TCreateInput>
    where TEntityDto : IEntityDto<TKey>
    where TGetListInput : new()
    where TCreateInput : class, new()
{
}

/// <summary>
/// Passes TEntityDto as both the single-item output and the list output.
/// </summary>
public abstract class MudCrudPageBase<TAppService, TEntityDto, TKey, TGetListInput, TCreateInput, TUpdateInput>
    : MudCrudPageBase<TAppService, TEntityDto, TEntityDto, TKey, TGetListInput, TCreateInput, TUpdateInput>
    where TAppService : ICrudAppService<TEntityDto, TKey, TGetListInput, TCreateInput, TUpdateInput>
    where TEntityDto : IEntityDto<TKey>
    where TGetListInput : new()
    where TCreateInput : class, new()
    where TUpdateInput : class, new()
{
}

/// <summary>
/// Passes the list output as the create-or-update input, and the create and update inputs as their
/// forms. This is why both inputs need class and new() here, because the forms need them.
/// </summary>
public abstract class MudCrudPageBase<TAppService, TGetOutputDto, TGetListOutputDto, TKey, TGetListInput, TCreateInput, TUpdateInput>
    : MudCrudPageBase<TAppService, TGetOutputDto, TGetListOutputDto, TKey, TGetListInput, TCreateInput, TUpdateInput, TGetListOutputDto, TCreateInput, TUpdateInput>
    where TAppService : ICrudAppService<TGetOutputDto, TGetListOutputDto, TKey, TGetListInput, TCreateInput, TUpdateInput>
    where TGetOutputDto : IEntityDto<TKey>
    where TGetListOutputDto : IEntityDto<TKey>
    where TGetListInput : new()
    where TCreateInput : class, new()
    where TUpdateInput : class, new()
{
}

/// <summary>
/// Adds no members. It only forwards all ten type arguments to AbpCrudPageBase, so the constraints
/// here have to satisfy that base.
/// </summary>
public abstract class MudCrudPageBase<TAppService, TGetOutputDto, TGetListOutputDto, TKey, TGetListInput, TCreateInput, TUpdateInput, TCreateOrUpdateInput, TCreateForm, TUpdateForm>
    : AbpCrudPageBase<TAppService, TGetOutputDto, TGetListOutputDto, TKey, TGetListInput, TCreateInput, TUpdateInput, TCreateOrUpdateInput, TCreateForm, TUpdateForm>
    where TAppService : ICrudAppService<TGetOutputDto, TGetListOutputDto, TKey, TGetListInput, TCreateInput, TUpdateInput>
    where TGetOutputDto : IEntityDto<TKey>
    where TGetListOutputDto : IEntityDto<TKey>
    where TGetListInput : new()
    where TCreateInput : class
    where TUpdateInput : class
    where TCreateOrUpdateInput : IEntityDto<TKey>
    where TCreateForm : class, new()
    where TUpdateForm : class, new()
{
}
