/*
 * Serves article data to public callers and adjusts per-article counters. A single-article read
 * loads the article and maps it. It then looks up the channel, site, creator, categories, tags and
 * body text one at a time and copies selected fields onto the DTO. Paged reads build a filtered,
 * ordered query, count it and take one page. They then attach categories and tags for the whole
 * page with a few batched queries rather than one per article. Counter updates load the article,
 * let ArticlesManager apply the change, and write it back through the repository.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using Microsoft.Extensions.Logging;
using QuaviNia.XTime.CMS.Article.Manager;
using QuaviNia.XTime.CMS.Article.Public.Dtos;
using QuaviNia.XTime.CMS.Article;
using QuaviNia.XTime.CMS.Exceptions;
using QuaviNia.XTime.CMS.User;
using QuaviNia.XTime.Site.Site;
using QuaviNia.XTime.Site.Common;
using Volo.Abp.Application.Services;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Identity;

namespace QuaviNia.XTime.CMS.Public.Article;
public class ArticlesPublicAppService : ApplicationService, IArticlesPublicAppService {
    private readonly IArticlesRepository _articlesRepository;
    private readonly ICategoriesRepository _categoriesRepository;
    /// <summary>
    /// Holds article-to-tag link rows (ArticleId, TagId), used like a join table to resolve an
    /// article's tags, just as _articleCategoriesRepository holds the article-to-category links.
    /// </summary>
    private readonly IArticleTagsRepository _articlesTagsRepository;
    private readonly IArticleCategoriesRepository _articleCategoriesRepository;
    private readonly IChannelsRepository _channelsRepository;
    private readonly ISitesRepository _sitesRepository;
    private readonly IUsersRepository _usersRepository;
    private readonly ITagsRepository _tagsRepository;
    /// <summary>
    /// Stores the article body apart from the article row; GetAsync reads Content from the first
    /// entry whose ArticleId matches.
    /// </summary>
    private readonly IArticleInfosRepository _articleInfosRepository;
    private readonly ArticlesManager _articlesManager;
    private readonly ILogger<ArticlesPublicAppService> _logger;


    public ArticlesPublicAppService(
        IArticlesRepository articlesRepository,
        ICategoriesRepository categoriesRepository,
        IArticleTagsRepository articlesTagsRepository,
        IArticleCategoriesRepository articleCategoriesRepository,
        IChannelsRepository channelsRepository,
        ISitesRepository sitesRepository,
        IUsersRepository usersRepository,
        ITagsRepository tagsRepository,
        IArticleInfosRepository articleInfosRepository,
        ArticlesManager articlesManager,
        ILogger<ArticlesPublicAppService> logger) {
        _articlesRepository = articlesRepository;
        _categoriesRepository = categoriesRepository;
        _articlesTagsRepository = articlesTagsRepository;
        _articleCategoriesRepository = articleCategoriesRepository;

        _channelsRepository = channelsRepository;
        _sitesRepository = sitesRepository;
        _usersRepository = usersRepository;
        _tagsRepository = tagsRepository;
        _articleInfosRepository = articleInfosRepository;
        _articlesManager = articlesManager;
        _logger = logger;
    }

    /// <summary>
    /// Builds the full detail view of one article by mapping the article row and then filling
    /// related data from separate repositories.
    /// </summary>
    public virtual async Task<ArticlesDto> GetAsync(Guid id) {
        var response = new ArticlesDto();
        try {
            _logger.LogInformation($"QuaviNia.XTime.CMS.Public.Article,Start:{id}");
            // Queries by predicate and takes the first match, so a missing id yields null here
            // rather than an exception; the next check turns that null into
            // DataNotExistsErrorException.
            var model = (await _articlesRepository.GetListAsync(x => x.Id == id).ConfigureAwait(false)).FirstOrDefault();
            if (model == null) {
                throw new DataNotExistsErrorException("id");
            }
            _logger.LogInformation("QuaviNia.XTime.CMS.Public.Article,Model!=null");
            // The mapping replaces the empty DTO created above. Later steps write into the
            // Channel, Site and User objects of this mapped DTO and add to its Categories and Tags
            // lists.
            response = ObjectMapper.Map<CMS.Article.Articles, ArticlesDto>(model);

            _logger.LogInformation("QuaviNia.XTime.CMS.Public.Article,response");
            var channel = await _channelsRepository.GetAsync(model.ChannelId).ConfigureAwait(false);
            if (channel != null) {
                response.Channel.Id = channel.Id;
                response.Channel.Title = channel.Title;
            }

            _logger.LogInformation("QuaviNia.XTime.CMS.Public.Article,channel");
            var site = await _sitesRepository.GetAsync(model.SiteId).ConfigureAwait(false);
            if (site != null) {
                response.Site.Id = site.Id;
                response.Site.Name = site.Name;
            }


            _logger.LogInformation("QuaviNia.XTime.CMS.Public.Article,site");
            // CreatorId is nullable; an article with no creator skips the user lookup, and User
            // stays as the mapper left it.
            if (model.CreatorId != null) {
                var user = (await _usersRepository.GetListAsync(x => x.Id == model.CreatorId).ConfigureAwait(false)).FirstOrDefault();
                if (user != null) {
                    response.User.Id = user.Id;
                    response.User.Name = user.Name;
                }
            }


            _logger.LogInformation("QuaviNia.XTime.CMS.Public.Article,CreatorId");
            var articleCategoriesQueryable = await _articleCategoriesRepository.GetQueryableAsync().ConfigureAwait(false);
            var categoriesQueryable = await _categoriesRepository.GetQueryableAsync().ConfigureAwait(false);
            // Link rows are first materialized to a list of category ids, and the second query
            // keeps the categories whose id is in that list. An article with no links gives an
            // empty list, so no categories are added.
            var articleCategories = articleCategoriesQueryable.Where(x => x.ArticleId == model.Id).Select(x => x.CategoryId).ToList();
            var categorieList = categoriesQueryable.Where(x => articleCategories.Contains(x.Id)).ToList();

            _logger.LogInformation("QuaviNia.XTime.CMS.Public.Article,categorieList");
            if (categorieList.Any()) {
                foreach (var category in categorieList) {
                    response.Categories.Add(new ArticlesDtoCategories() {
                        Id = category.Id,
                        Title = category.Title,
                    });
                }
            }

            var articleTagsQueryable = await _articlesTagsRepository.GetQueryableAsync().ConfigureAwait(false);
            var tagsQueryable = await _tagsRepository.GetQueryableAsync().ConfigureAwait(false);
            // Tags are resolved the same two-step way: link rows give tag ids, then tags are
            // filtered by membership in those ids.
            var articleTagsList = articleTagsQueryable.Where(x => x.ArticleId == model.Id).Select(x => x.TagId).ToList();
            var tagsList = tagsQueryable.Where(x => articleTagsList.Contains(x.Id)).ToList();

            _logger.LogInformation("QuaviNia.XTime.CMS.Public.Article,tagsList");
            if (tagsList.Any()) {
                foreach (var tag in tagsList) {
                    response.Tags.Add(new ArticlesDtoTags() {
                        Id = tag.Id,
                        Name = tag.Name,
                    });
                }
            }

            // Body text lives in a separate info row; only the first match is used, and with no
            // row Content keeps whatever the mapping produced.
            var info = (await _articleInfosRepository.GetListAsync(x => x.ArticleId == id).ConfigureAwait(false)).FirstOrDefault();
            if (info != null) {
                response.Content = info.Content;
            }
            _logger.LogInformation("QuaviNia.XTime.CMS.Public.Article,info");
        } catch (Exception ex) {
            throw ex;
        }
        return response;
    }

    /// <summary>
    /// Returns one page of a channel's articles, optionally narrowed by title, category and tag,
    /// with the total match count and each item's categories and tags.
    /// </summary>
    public virtual async Task<PagedResultDto<ArticlesPageDto>> GetPageAsync(ArticlesPageRequestDto input) {
        // Only the paging values are copied from input; no sorting comes from the caller, because
        // the order is fixed below.
        var pagedAndSortedResultRequestDto = new PagedAndSortedResultRequestDto();
        pagedAndSortedResultRequestDto.MaxResultCount = input.MaxResultCount;
        pagedAndSortedResultRequestDto.SkipCount = input.SkipCount;
        var articleQueryable = await _articlesRepository.GetQueryableAsync().ConfigureAwait(false);
        // Limits rows to one site and channel and drops soft-deleted rows; both DeleterId and
        // DeletionTime must be null. Order is higher Sort first, then IsTop, then IsHot, then
        // latest modification. For example, with two Sort 5 articles of which only one is top, the
        // top one comes first.
        IQueryable<CMS.Article.Articles> list = articleQueryable
            .Where(x => x.SiteId == input.SiteId && x.ChannelId == input.ChannelId)
            .Where(x => x.DeleterId == null).Where(x => x.DeletionTime == null)
            .OrderByDescending(x => x.Sort).ThenByDescending(x => x.IsTop).ThenByDescending(x => x.IsHot).ThenByDescending(x => x.LastModificationTime);


        var count = 0L;
        // Substring match on the title; a null, empty or whitespace title applies no filter.
        if (!input.Title.IsNullOrWhiteSpace()) {
            list = list.Where(x => x.Title.Contains(input.Title!));
        }

        // CategoryId and TagId combine as AND: with both set, an article must be linked to that
        // category and to that tag. Each id list is loaded into memory and then applied as a
        // membership filter on the query.
        if (input.CategoryId.HasValue || input.TagId.HasValue) {
            if (input.CategoryId.HasValue) {
                var articleIds = (await _articleCategoriesRepository.GetListAsync(x => x.CategoryId == input.CategoryId))
                    .Select(x => x.ArticleId).ToList();
                list = list.Where(x => articleIds.Contains(x.Id));
            }

            if (input.TagId.HasValue) {
                var articleIds = (await _articlesTagsRepository.GetListAsync(x => x.TagId == input.TagId))
                    .Select(x => x.ArticleId).ToList();
                list = list.Where(x => articleIds.Contains(x.Id));
            }

            // The total is taken after all filters but before Skip and Take, so it counts every
            // match, not just this page.
            count = list.LongCount();
        } else {
            count = list.LongCount();
        }

        // Skip and Take run as part of the query; ToList executes it, and mapping to
        // ArticlesPageDto then happens in memory.
        var model = list.Skip(pagedAndSortedResultRequestDto.SkipCount)
            .Take(pagedAndSortedResultRequestDto.MaxResultCount)
            .ToList()
            .Select(x => ObjectMapper.Map<CMS.Article.Articles, ArticlesPageDto>(x)).ToList();
        if (model.Any()) {
            var articleIds = model.Select(x => x.Id).ToList();
            // Category enrichment loads the link rows for all page article ids in one query, then
            // the categories for their distinct ids in one more, and matches them per article in
            // memory. A page of 20 articles thus costs two queries, not forty. When any categories
            // were found, an article with no links gets an empty list. When no links or categories
            // were found, the mapped Categories are left untouched.
            var articleCategories = (await _articleCategoriesRepository.GetListAsync(x => articleIds.Contains(x.ArticleId)));
            if (articleCategories.Any()) {
                var categoryIds = articleCategories.Select(x => x.CategoryId).Distinct().ToList();
                var categories = (await _categoriesRepository.GetListAsync(x => categoryIds.Contains(x.Id)));
                if (categories.Any()) {
                    model.ForEach(x => {
                        var thisCategories = articleCategories.Where(s => s.ArticleId == x.Id).Select(s => s.CategoryId)
                            .ToList();
                        x.Categories = categories.Where(s => thisCategories.Contains(s.Id)).Select(s =>
                            new ArticlesPageDtoCategory() {
                                Id = s.Id,
                                Title = s.Title
                            }).ToList();
                    });
                }
            }
            var tagsQueryable = await _tagsRepository.GetQueryableAsync().ConfigureAwait(false);
            var articleTagsQueryable = await _articlesTagsRepository.GetQueryableAsync().ConfigureAwait(false);
            // One join of tags to link rows, restricted to the page's article ids, fetches every
            // tag for the page at once. Each row carries its owning ArticleId so the rows can be
            // split per article below; a tag linked twice to one article appears twice.
            var tags = (from tag in tagsQueryable
                        join articleTag in articleTagsQueryable on tag.Id equals articleTag.TagId
                        where articleIds.Contains(articleTag.ArticleId)
                        select new {
                            Id = articleTag.ArticleId,
                            Tag = new {
                                Id = tag.Id,
                                Name = tag.Name
                            }
                        }).ToList();
            if (tags.Any()) {
                // Runs only when at least one tag row exists; every article then gets its own
                // list, which is empty if it has no tags.
                model.ForEach(x => {
                    x.Tags = tags.Where(s => s.Id == x.Id)
                        .Select(s => new ArticlesPageDtoTag() {
                            Id = s.Tag.Id,
                            Name = s.Tag.Name
                        }).ToList();
                });
            }
        }
        if (count==0) {
            count = model.Count();
        }
        return new PagedResultDto<ArticlesPageDto>(count, model);
    }

    /// <summary>
    /// Returns one page of a site's articles, most recently modified first. Only the site filter is
    /// applied here; there is no channel, title, category, tag or deletion condition. The total
    /// counts every article row of the site.
    /// </summary>
    public virtual async Task<PagedResultDto<ArticlesPageDto>> GetPageNewestAsync(ArticlesNewestPageRequestDto input) {
        var pagedAndSortedResultRequestDto = new PagedAndSortedResultRequestDto();
        pagedAndSortedResultRequestDto.MaxResultCount = input.MaxResultCount;
        pagedAndSortedResultRequestDto.SkipCount = input.SkipCount;
        var articleQueryable = await _articlesRepository.GetQueryableAsync().ConfigureAwait(false);
        var count = articleQueryable
            .Where(x => x.SiteId == input.SiteId)
            .LongCount();
        var model = articleQueryable
            .Where(x => x.SiteId == input.SiteId)
            .OrderByDescending(x => x.LastModificationTime)
            .Skip(pagedAndSortedResultRequestDto.SkipCount)
            .Take(pagedAndSortedResultRequestDto.MaxResultCount)
            .ToList()
            .Select(x => ObjectMapper.Map<CMS.Article.Articles, ArticlesPageDto>(x)).ToList();
        // Categories and tags are attached exactly as in GetPageAsync: batched lookups by the
        // page's article ids, then per-article matching in memory.
        if (model.Any()) {
            var articleIds = model.Select(x => x.Id).ToList();
            var articleCategories = (await _articleCategoriesRepository.GetListAsync(x => articleIds.Contains(x.ArticleId)));
            if (articleCategories.Any()) {
                var categoryIds = articleCategories.Select(x => x.CategoryId).Distinct().ToList();
                var categories = (await _categoriesRepository.GetListAsync(x => categoryIds.Contains(x.Id)));
                if (categories.Any()) {
                    model.ForEach(x => {
                        var thisCategories = articleCategories.Where(s => s.ArticleId == x.Id).Select(s => s.CategoryId)
                            .ToList();
                        x.Categories = categories.Where(s => thisCategories.Contains(s.Id)).Select(s =>
                            new ArticlesPageDtoCategory() {
                                Id = s.Id,
                                Title = s.Title
                            }).ToList();
                    });
                }
            }
            var tagsQueryable = await _tagsRepository.GetQueryableAsync().ConfigureAwait(false);
            var articleTagsQueryable = await _articlesTagsRepository.GetQueryableAsync().ConfigureAwait(false);
            var tags = (from tag in tagsQueryable
                        join articleTag in articleTagsQueryable on tag.Id equals articleTag.TagId
                        where articleIds.Contains(articleTag.ArticleId)
                        select new {
                            Id = articleTag.ArticleId,
                            Tag = new {
                                Id = tag.Id,
                                Name = tag.Name
                            }
                        }).ToList();
            if (tags.Any()) {
                model.ForEach(x => {
                    x.Tags = tags.Where(s => s.Id == x.Id)
                        .Select(s => new ArticlesPageDtoTag() {
                            Id = s.Tag.Id,
                            Name = s.Tag.Name
                        }).ToList();
                });
            }
        }
        if (count == 0) {
            count = model.Count();
        }
        return new PagedResultDto<ArticlesPageDto>(count, model);
    }

    /// <summary>
    /// Loads the article by id, lets ArticlesManager apply addCount to its comment counter, and
    /// passes the returned entity to UpdateAsync. Unlike the view-count method, no autoSave flag is
    /// passed, so the write is left to the surrounding unit of work.
    /// </summary>
    public virtual async Task UpdateCommentCountAsync(Guid id, int addCount) {
        var article = await _articlesRepository.FirstOrDefaultAsync(x => x.Id == id).ConfigureAwait(false);
        article = await _articlesManager.UpdateCommentCountAsync(article, addCount).ConfigureAwait(false);
        article = await _articlesRepository.UpdateAsync(article).ConfigureAwait(false);
    }
    
    public virtual async Task UpdateViewCountAsync(Guid id, int addCount) {
        var article = await _articlesRepository.FirstOrDefaultAsync(x => x.Id == id).ConfigureAwait(false);
        article = await _articlesManager.UpdateViewCountAsync(article, addCount).ConfigureAwait(false);
        // Passing true asks the repository to save immediately (ABP's autoSave) instead of waiting
        // for the unit of work to complete.
        article = await _articlesRepository.UpdateAsync(article, true).ConfigureAwait(false);
    }

    /// <summary>
    /// Same load, apply, update sequence, applied to the favorite counter.
    /// </summary>
    public virtual async Task UpdateFavoriteCountAsync(Guid id, int addCount) {
        var article = await _articlesRepository.FirstOrDefaultAsync(x => x.Id == id).ConfigureAwait(false);
        article = await _articlesManager.UpdateFavoriteCountAsync(article, addCount).ConfigureAwait(false);
        article = await _articlesRepository.UpdateAsync(article).ConfigureAwait(false);
    }

    /// <summary>
    /// Same load, apply, update sequence, applied to the share counter.
    /// </summary>
    public virtual async Task UpdateShareCountAsync(Guid id, int addCount) {
        var article = await _articlesRepository.FirstOrDefaultAsync(x => x.Id == id).ConfigureAwait(false);
        article = await _articlesManager.UpdateShareCountAsync(article, addCount).ConfigureAwait(false);
        article = await _articlesRepository.UpdateAsync(article).ConfigureAwait(false);
    }
}
